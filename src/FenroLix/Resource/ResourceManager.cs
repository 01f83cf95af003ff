/*
 * Loads assets from asset bundles by path and keeps the results in per-type caches. Each loader
 * turns a path into a bundle name, which is the path's folder under the assetbundleres root plus
 * .unity3d, and into a full asset name, then asks AssetBundleLoader for a synchronous load. Typed
 * loaders return a cached object when one exists and store only non-null results. Prefabs are
 * counted and cloned on each call, sprites are read a whole folder atlas at a time, Lua scripts
 * come from lua bundles, and raw byte files are read from the sandbox hotpatch folder.
 */
namespace FenroLix.Resource
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.IO;
    using FenroLix.Common;
    using CString;
    using FenroLix.Common.Singleton;
    using FenroLix.Common.Global;
    using FenroLix.Common.Pool;
    using LuaInterface;

    public class ResourceManager : TSingletonMono<ResourceManager>
    {
        public delegate void LoadSceneCallBack(AsyncOperation asyncOp);

        /// <summary>
        /// Last portrait produced by LoadHeadPortraitTexture, reused when a caller asks for the
        /// cached copy.
        /// </summary>
        private Texture2D headTexture;
        /// <summary>
        /// Maps a folder path to a dictionary of sprite name to sprite, and each inner dictionary
        /// is filled once from its folder's atlas.
        /// </summary>
        private Dictionary<string, Dictionary<string, Sprite>> spriteCache = new Dictionary<string, Dictionary<string, Sprite>>();
        /// <summary>
        /// Maps a prefab path to the loaded prefab plus a use count, which rises on every cache
        /// hit.
        /// </summary>
        private Dictionary<string, LoadedUnityObject> objCache = new Dictionary<string, LoadedUnityObject>();

        /// <summary>
        /// The typed caches are keyed by the path exactly as the caller passed it. Because
        /// LoadAsset lowercases the path, paths that differ only in case get separate entries for
        /// the same asset.
        /// </summary>
        private Dictionary<string, Material> materialCache = new Dictionary<string, Material>();
        private Dictionary<string, Shader> shaderCache = new Dictionary<string, Shader>();
        private Dictionary<string, Texture> texCache = new Dictionary<string, Texture>();
        private Dictionary<string, TextAsset> textCache = new Dictionary<string, TextAsset>();
        private Dictionary<string, AudioClip> audioCache = new Dictionary<string, AudioClip>();
        private Dictionary<string, AnimationClip> animationCache = new Dictionary<string, AnimationClip>();

        public GameObject LoadGameObject(string assetPath)
        {
            LoadedUnityObject uobj = null;
            UnityEngine.Object obj;
            if (objCache.TryGetValue(assetPath, out uobj))
            {
                obj = uobj.obj;
                uobj.count++;
            }
            else
            {
                string bundleName = GetAssetBundleName(assetPath);
                obj = LoadAsset(assetPath, ".prefab");
                uobj = new LoadedUnityObject(obj, bundleName);
                objCache.Add(assetPath, uobj);
            }


            if (!obj)
            {
                Debug.LogError("can't find assets: " + assetPath);
                return null;
            }

            // Instantiate clones the cached prefab, so the caller owns the returned object and the
            // cache keeps the template.
            return UnityEngine.Object.Instantiate(obj) as GameObject;
        }

        public AudioClip LoadAudioClip(string audioPath)
        {
            AudioClip ret = null;

            if (audioCache.TryGetValue(audioPath, out ret) && ret != null)
            {
                return ret;
            }

            string ext		   = Path.GetExtension(audioPath);
            // The extension is cut from the end. For "ui/click.wav" the extension is ".wav", the
            // index is 8 and the path becomes "ui/click".
            int    extIndex = audioPath.Length - ext.Length;

            string pathTemp = audioPath.Substring(0, extIndex);

            // A path with no extension gives an empty ext, so the whole path is used and no
            // extension is appended.
            ret = LoadAsset(pathTemp, ext) as AudioClip;

            // Only non-null results are cached, so a missing clip is looked up in its bundle again
            // on every call. The other typed loaders behave the same way.
            if (ret != null)
            {
                audioCache[audioPath] = ret;
            }

            return ret;
        }

        public AnimationClip LoadAnimationClip(string aniPath)
        {
            AnimationClip ret = null;

            if (animationCache.TryGetValue(aniPath, out ret) && ret != null)
            {
                return ret;
            }

            ret = LoadAsset(aniPath, ".anim") as AnimationClip;

            if (ret != null)
			{
				animationCache[aniPath] = ret;
			}

            return ret;
        }

        public byte[] LoadLuaTextAsset(string fileName)
        {
            TextAsset obj = null;

            byte[] ret = null;

            string pathName;
            string bundleFileName = null;

            using (IStringBlock sbk = CString.Block()) {
                CString pathStr = CString.Alloc(512);

                pathStr.Append("lua");

                int splitIndex = fileName.LastIndexOf("/");

                // The bundle is named after the directory. For "game/Logic/battle" the split index
                // is 10, the directory becomes "game_logic", the bundle is
                // "lua/lua_game_logic.unity3d" and the asset is "battle.lua.bytes". A name with no
                // slash, or with only a leading one, stays in "lua/lua.unity3d".
                if (splitIndex > 0) {
                    pathStr.Append("_");
                    pathStr.Append(fileName.Substring(0, splitIndex).ToLower()).Replace("/", "_");

                    fileName = fileName.Substring(splitIndex + 1);
                }

                // The .lua suffix is added only when it is missing, so "battle" and "battle.lua"
                // load the same asset. The file name keeps its case while the directory is
                // lowercased.
                if (!fileName.EndsWith(".lua")) {
                    fileName += ".lua";
                }

                fileName += ".bytes";

                bundleFileName = pathStr.ToString();

                pathName = "lua/" + bundleFileName + ".unity3d";

                // Nothing is cached here: each call loads the script again and returns null when
                // the asset is absent.
                obj = LoadLuaAsset(pathName, fileName);

                if (obj != null)
                {
                    ret = obj.bytes;
                }
            }

            return ret;
        }

        public Material LoadMaterial(string materialPath)
        {
            Material ret = null;

            if (materialCache.TryGetValue(materialPath, out ret) && ret != null)
            {
                return ret;
            }

            ret = LoadAsset(materialPath, ".mat") as Material;

            if (ret != null)
            {
                materialCache[materialPath] = ret;
            }

            return ret;
        }

        public TextAsset LoadTextAsset(string textPath)
        {
            TextAsset ret = null;

            if (textCache.TryGetValue(textPath, out ret) && ret != null)
            {
                return ret;
            }

            ret = LoadAsset(textPath, ".txt") as TextAsset;

            if (ret != null)
            {
                textCache[textPath] = ret;
            }

            return ret;
        }
        public Sprite LoadSprite(string spritePath)
        {
            // The part after the last slash is the sprite name and the rest is the folder, so
            // "ui/icons/sword" splits at index 8 into "ui/icons" and "sword". A path with no slash
            // returns null.
            int split_pos = spritePath.LastIndexOf('/');

            if (split_pos < 0) {
                // 请用开头为"/"的根目录绝对路径
                return null;
            }

            var folder_path = spritePath.Substring(0, split_pos);  // 文件夹名路径
            var sprite_name = spritePath.Substring(split_pos + 1);  // 图片名

            // 尝试在缓存中寻找
            Dictionary<string, Sprite> folder_dict;
            // Once a folder is cached, a sprite missing from it returns null without reading the
            // bundle again.
            if (spriteCache.TryGetValue(folder_path, out folder_dict)) {
                if (folder_dict != null) {
                    Sprite ret = null;
                    folder_dict.TryGetValue(sprite_name, out ret);

                    return ret;
                }
            }
            else {
                // 缓存中没有找到，但必须创建dict来为尽量减少文件访问操作
                folder_dict = new Dictionary<string, Sprite>();
                spriteCache[folder_path] = folder_dict;
            }

            // 读取文件夹下的全部图集，减小文件访问次数
            string bundle_name = GetAssetBundleName(folder_path.ToLower());
            string asset_name = GetAssetName(folder_path, ".png");

            // The atlas is the folder as a .png asset inside the bundle of the folder's parent.
            // For example, "ui/icons" reads "assets/assetbundleres/ui/icons.png" from
            // "assets/assetbundleres/ui.unity3d".
            UnityEngine.Object[] objs = AssetBundleLoader.Instance.LoadAllAssetSync(bundle_name, asset_name);

            for (int i = 0; i < objs.Length; i++) {
                Sprite s = objs[i] as Sprite;

                if (s != null) {
                    // Sprites are keyed by their own name, so the requested name must match it
                    // exactly, including case. Loaded objects that are not sprites are skipped.
                    folder_dict[s.name] = s;
                }
            }

            // 读取指定图集
            Sprite ret_sprite = null;
            folder_dict.TryGetValue(sprite_name, out ret_sprite);

            return ret_sprite;
        }

        public Texture LoadTexture(string texPath)
        {
            Texture ret = null;

            if (texCache.TryGetValue(texPath, out ret) && ret != null)
            {
                return ret;
            }

            ret = LoadAsset(texPath, ".png") as Texture;

            if (ret != null)
            {
                texCache[texPath] = ret;
            }

            return ret;
        }


        public Shader LoadShader(string shaderPath)
        {
            Shader ret = null;

            if (shaderCache.TryGetValue(shaderPath, out ret) && ret != null)
            {
                return ret;
            }

            ret = LoadAsset(shaderPath, ".shader") as Shader;

            if (ret != null)
            {
                shaderCache[shaderPath] = ret;
            }

            return ret;
        }

        public Texture2D LoadHeadPortraitTexture(string assetPath, long userId, int width, int height, bool useCach)
        {
            // With useCach set, any texture loaded earlier is returned at once, whatever path,
            // user id or size is passed.
            if (useCach && headTexture)
            {
                return headTexture;
            }

            Texture2D ret = null;
            string faceImgSavePath = PathManager.PathToUserPath(PathManager.headPortraitFilePathName, userId);
            // A portrait saved under the user's sandbox path takes priority. LoadImage resizes the
            // texture to the image, so width and height only set its starting size. A read or
            // decode error falls back to the packaged texture.
            if (File.Exists(faceImgSavePath))
            {
                try
                {
                    byte[] bytes = GeneralUtil.ReadBinaryFile(faceImgSavePath);
                    ret = new Texture2D(width, height, TextureFormat.RGB24, false);
                    ret.LoadImage(bytes);
                }
                catch (Exception e)
                {
                    ret = null;
                    Debug.LogError(e);
                }
            }
            // The packaged fallback gives null when the asset is missing or is not a Texture2D.
            if (ret == null)
            {
                //读包体内  
                ret = LoadTexture(assetPath) as Texture2D;
            }
            
            // The result is stored even when null, which keeps the cached-copy check above false
            // on the next call.
            headTexture = ret;

            return ret;
        }

        private string GetHotpatchPath()
        {
            // 获得沙盒热更新的根路径
            return Globals.SandboxHotpatch;
        }

        /// <summary>
        /// Reads a file under the sandbox hotpatch root. Any IO error is logged and null is
        /// returned instead of throwing.
        /// </summary>
        [LuaInterface.LuaByteBufferAttribute()]
        private byte[] ReadFileAllBytes(string fileName)
        {
            byte[] ret = null;
            try
            {
                ret = File.ReadAllBytes(GetHotpatchPath() + "/" + fileName);
            }
            catch (System.Exception ex)
            {
                Debug.Log("ResourceManager.ReadFileAllBytes " + ex.ToString());
            }

            return ret;
        }

        public LuaInterface.LuaByteBuffer ReadPbBufferFile(string fileName)
        {
            var blob = ReadFileAllBytes(fileName);
            return new LuaInterface.LuaByteBuffer(blob);
        }

        [NoToLua]
        public UnityEngine.Object LoadAsset(string assetPath, string extension = ".prefab")
        {
            if (string.IsNullOrEmpty(assetPath))
            {
                Debug.LogError("asset path error !");
            }

            // Lowercasing here makes bundle and asset names case-insensitive for every typed
            // loader. For example, "UI/Panels/Login" with ".prefab" gives the bundle
            // "assets/assetbundleres/ui/panels.unity3d" and the asset
            // "assets/assetbundleres/ui/panels/login.prefab".
            assetPath = assetPath.ToLower();

            string bundleName = GetAssetBundleName(assetPath);
            string assetName = GetAssetName(assetPath, extension);

            return AssetBundleLoader.Instance.LoadAssetSync(bundleName, assetName);
        }

        [NoToLua]
        public TextAsset LoadLuaAsset(string bundleName, string assetName, bool destory = false)
        {
            return AssetBundleLoader.Instance.LoadLuaCodeAssetSync(bundleName, assetName, destory);
        }

        [NoToLua]
        public string GetAssetBundleName(string assetPath)
        {
            // assetbundlemanager 命名过于混乱，其assetbundle名/文件名/路经等还有大小写不敏感等特点

            assetPath = "assets/assetbundleres/"+ assetPath;

            var bundleName = assetPath.ToLower();

            // Either slash style ends the folder. The prefix always contains a slash, so a path
            // with no folder, such as "login", is cut at the prefix's last slash and gives
            // "assets/assetbundleres.unity3d".
            int endIdx = Math.Max(bundleName.LastIndexOf("\\"), bundleName.LastIndexOf("/"));

            if (endIdx >= 0)
            {
                bundleName = bundleName.Substring(0, endIdx);
            }

            bundleName += ".unity3d";

            return bundleName;
        }

        [NoToLua]
        public string GetLevelName(string path, string extension = null)
        {
            string levelNameStr = path;
            int splitIndex = path.LastIndexOf('/');

            // With no slash the index is -1 and the whole path is kept, and a null extension
            // appends nothing. For example, "scenes/main" with ".unity" gives "main.unity".
            levelNameStr = levelNameStr.Substring(splitIndex + 1);

            levelNameStr += extension;

            return levelNameStr;
        }

        [NoToLua]
        public string GetAssetName(string assetPath, string extension)
        {
            // The asset name is not lowercased here. LoadAsset lowercases the path before calling
            // this, while LoadSprite passes the folder path as given.
            assetPath = "assets/assetbundleres/" + assetPath;

            return assetPath + extension;
        }

        public GameObject GetGameObjectFromPool(string poolName)
        {
            // Pool calls pass straight to RescourcePoolManager, and nothing here tracks what is
            // taken or returned.
            return RescourcePoolManager.Instance.GetObjectFromPool(poolName);
        }

        public void ReturnGameObjectToPool(GameObject obj)
        {
            RescourcePoolManager.Instance.ReturnObjectToPool(obj);
        }
    }
}
