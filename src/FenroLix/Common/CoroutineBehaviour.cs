using FenroLix.Common.Singleton;

namespace FenroLix.Common
{
    /// <summary>
    /// Scene object on which plain classes start their coroutines.
    /// </summary>
    public class CoroutineBehaviour : TSingletonMono<CoroutineBehaviour>
    {
    }
}
