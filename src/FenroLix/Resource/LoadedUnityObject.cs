namespace FenroLix.Resource
{
    /// <summary>
    /// A loaded asset with the bundle it came from and how many times it was asked for.
    /// </summary>
    public class LoadedUnityObject
    {
        public UnityEngine.Object obj;
        public string bundleName;
        public int count;

        public LoadedUnityObject(UnityEngine.Object obj, string bundleName)
        {
            this.obj = obj;
            this.bundleName = bundleName;
            this.count = 1;
        }
    }
}
