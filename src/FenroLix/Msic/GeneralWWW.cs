/*
 * Loads photo textures for Lua callers, from the remote photo host or from local files, with
 * in-memory caches and optional thumbnails written to disk. WWWDownloadOneByOne builds a DLInfo
 * through GetDLInfo and queues it. RealWWWDownloadTextureOneByOne then registers the caller's
 * callbacks under the request key and serves the request from loadThumTextureDict or
 * loadTextureDict when it can. Otherwise it starts a download only when this caller is the sole
 * waiter on its key. When a load finishes, OnCallSuccessList or OnCallFailList fires every
 * callback waiting on that key, and the next queued request is started. All state is static, so
 * every caller shares the same caches, waiter lists, queue and loadingCounter.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using LuaInterface;
namespace FenroLix.Msic
{
    public class GeneralWWW
    {
        #region FIELDS
        /// <summary>
        /// Full-size textures keyed by dlKey. An entry can be destroyed elsewhere; it is then
        /// dropped on the next lookup.
        /// </summary>
        private static Dictionary<string, Texture2D> loadTextureDict = new Dictionary<string, Texture2D>();
        /// <summary>
        /// Thumbnail textures keyed by local thumbnail path; ReleaseAllLoadedThumTextureDict
        /// destroys them and empties the dictionary.
        /// </summary>
        private static Dictionary<string, Texture2D> loadThumTextureDict = new Dictionary<string, Texture2D>();
        /// <summary>
        /// Callbacks waiting on each dlKey. A list with more than one entry means a load for that
        /// key is already running and will serve all of its waiters.
        /// </summary>
        private static Dictionary<string, List<DLInfo>> loadFinishCallDict = new Dictionary<string, List<DLInfo>>();

        private static Queue<DLInfo> toDownloadQueue = new Queue<DLInfo>();
        /// <summary>
        /// Number of loads started whose callback has not yet run. A new request starts at once
        /// only while this is below 5.
        /// </summary>
        private static int loadingCounter = 0;
        #endregion
        #region PUBLIC_METHOD
        /// <summary>
        /// (台标专用)检查指定list中所有图片缓存是否已存在。
        /// </summary>
        /// <param name="pathList"></param>
        /// <param name="isThumbnail"></param>
        /// <returns></returns>
        public static bool IsAllPhotoLocalExist(string[] pathList, bool isThumbnail)
        {
            using (CString.Block())
            {
                CString cStr = CString.Alloc(64);
                // A null or empty list counts as not all present and returns false.
                if (pathList != null && pathList.Length > 0)
                {
                    for (int i = 0; i < pathList.Length; i++)
                    {
                        // The shared buffer is cleared for each entry, so every check builds host
                        // + "/" + name from scratch.
                        cStr.Clear();
                        if (!File.Exists(cStr.Append(isThumbnail ? PathManager.photoAlbumLocalHostThumbnail : PathManager.photoAlbumLocalHost).Append("/").Append(pathList[i]).ToString()))
                            return false;
                    }
                }
                else
                    return false;
            }

            return true;
        }
        /// <summary>
        /// (台标专用)通过特写路径WWW下载一个贴图, 按顺序每次下载5个图片。
        /// </summary>
        public static void WWWDownloadOneByOne(string relaPath, int width, int height, bool isThumbnail, LuaFunction OnSuccess, LuaFunction OnFailed)
        {
            DLInfo dlInfo = GetDLInfo(relaPath, width, height, isThumbnail, OnSuccess, OnFailed);

            toDownloadQueue.Enqueue(dlInfo);
            // Requests beyond the fifth running load stay queued; each finished or cache-served
            // request dequeues the next one. The new item was just enqueued, so Dequeue may start
            // an older waiting request rather than this one.
            if (loadingCounter < 5)
                RealWWWDownloadTextureOneByOne(toDownloadQueue.Dequeue());
        }
        /// <summary>
        /// 通过指定路径下载图片并赋值到组件上。
        /// </summary>
        [NoToLua]
        private static void RealWWWDownloadTextureOneByOne(DLInfo dlInfo)
        {
            string key = dlInfo.dlKey;
            //添加到回调队列
            if (!loadFinishCallDict.ContainsKey(key))
                loadFinishCallDict[key] = new List<DLInfo>();
            // The caller is registered before any cache check, so the success and failure helpers,
            // which read this list, always find the key.
            loadFinishCallDict[key].Add(dlInfo);

            //判断如果为台标, 并且已缓存ThumbnailTexture2D, 则直接返回
            if (dlInfo.isThumbnail)
            {
                // Thumbnail cached in memory: answer at once without touching loadingCounter. The
                // queue is advanced here because no load callback will do it later.
                if (loadThumTextureDict.ContainsKey(dlInfo.localThumPathName))
                {
                    OnCallSuccessList(key, loadThumTextureDict[dlInfo.localThumPathName]);
                    if (toDownloadQueue.Count > 0)
                        RealWWWDownloadTextureOneByOne(toDownloadQueue.Dequeue());// 如有等待队列则继续下载。

                    return;
                }
                else if (File.Exists(dlInfo.localThumPathName))
                {
                    // Thumbnail already on disk: read that file (empty URL, local thumbnail path)
                    // instead of the original, and count it as a running load until its callback
                    // runs.
                    loadingCounter++;
                    HttpDownLoaderManager.Instance.StartDownload(string.Empty, dlInfo.localThumPathName, (rd) =>
                    {
                        if (rd.succeed)
                        {
                            // LoadImage replaces the 2x2 placeholder size with the decoded image's
                            // dimensions.
                            Texture2D localTexture = new Texture2D(2, 2, TextureFormat.PVRTC_RGB4, false);
                            localTexture.LoadImage(rd.contentBytes);
                            localTexture.Apply();

                            // Another request may have cached this path while the read was
                            // running; in that case the texture already cached is kept.
                            if (!loadThumTextureDict.ContainsKey(dlInfo.localThumPathName))
                                loadThumTextureDict.Add(dlInfo.localThumPathName, localTexture);
                            
                            OnCallSuccessList(key, localTexture);
                        }
                        else
                            OnCallFailList(key);

                        // The counter is decremented before dequeuing, so the freed slot counts
                        // when the next request runs.
                        loadingCounter--;
                        if (toDownloadQueue.Count > 0)
                            RealWWWDownloadTextureOneByOne(toDownloadQueue.Dequeue());// 如有等待队列则继续下载。
                    }, HttpDownLoaderManager.DownLoadType.texture);
                    return;
                }
            }
            //判断Key是否已经被转换成贴图, 如果是则直接调用。
            if (loadTextureDict.ContainsKey(key))
            {
                // Destroyed Unity objects compare equal to null. A destroyed cache entry is
                // therefore removed, and the request falls through to a fresh load.
                Texture2D loadedTexture = loadTextureDict[key];
                //判断图片是否已经被销毁。
                if (loadedTexture != null)
                {
                    if (dlInfo.isThumbnail)
                    {
                        // A thumbnail request served from a cached full-size texture still scales
                        // it and rewrites the thumbnail file, then caches the result by thumbnail
                        // path.
                        Texture2D thumbnail = GetAndSaveThumbnail(loadedTexture, 0.3f, dlInfo.localThumPathName, dlInfo.localThumPathName.EndsWith(".png"));
                        if (!loadThumTextureDict.ContainsKey(dlInfo.localThumPathName))
                            loadThumTextureDict.Add(dlInfo.localThumPathName, thumbnail);
                        OnCallSuccessList(key, thumbnail);
                    }
                    else
                        OnCallSuccessList(key, loadedTexture);
                }
                else
                    loadTextureDict.Remove(key);
            }

            //如果LoadFinishCall中Key没有push则创建WWW。
            // 因为在这个Url之后已经有回调函数执行, 所以不需要再次下载。
            if (!loadFinishCallDict.ContainsKey(key) || loadFinishCallDict[key].Count != 1)
            {
                // Reached when the callbacks were already served from cache (the list is now
                // empty) or another load for this key is running (the list holds more than one
                // entry). Either way no load starts, so the queue is advanced here.
                if (toDownloadQueue.Count > 0)
                    RealWWWDownloadTextureOneByOne(toDownloadQueue.Dequeue());// 如有等待队列则继续下载。
                return;
            }

            // This caller is the sole waiter on its key: start the real load from url, which
            // points at the remote or local host as chosen in GetDLInfo, and hold a slot until the
            // callback runs.
            loadingCounter++;
            HttpDownLoaderManager.Instance.StartDownload(dlInfo.url, dlInfo.localPathName, (rd) =>
            {
                if (rd.succeed)
                {
                    Texture2D tex = new Texture2D(2, 2, TextureFormat.PVRTC_RGB4, false);
                    tex.LoadImage(rd.contentBytes);
                    tex.Apply();

                    // For thumbnails only the scaled copy is cached and returned. The full-size
                    // texture is kept in no dictionary, which lets UnloadUnusedAssets release it.
                    if (dlInfo.isThumbnail)
                    {
                        Texture2D thumbnail = GetAndSaveThumbnail(tex, 0.3f, dlInfo.localThumPathName, dlInfo.localThumPathName.EndsWith(".png"));

                        if (!loadThumTextureDict.ContainsKey(dlInfo.localThumPathName))
                            loadThumTextureDict.Add(dlInfo.localThumPathName, thumbnail);

                        Resources.UnloadUnusedAssets();

                        OnCallSuccessList(key, thumbnail);
                    }
                    else
                    {
                        // Full-size results are cached by dlKey for later requests with the same
                        // key.
                        if (!loadTextureDict.ContainsKey(key))
                            loadTextureDict.Add(key, tex);

                        OnCallSuccessList(key, tex);
                    }
                }
                else
                    OnCallFailList(key);

                loadingCounter--;
                if (toDownloadQueue.Count > 0)
                    RealWWWDownloadTextureOneByOne(toDownloadQueue.Dequeue());// 如有等待队列则继续下载。
            }, HttpDownLoaderManager.DownLoadType.texture);
        }
        /// <summary>
        /// Fires every callback waiting on url, in registration order. For example, queue [A,B,C]
        /// is copied reversed into [C,B,A] and read from the end, giving A, B, C. The waiter list
        /// is emptied before any callback runs, so a callback that requests the same key again is
        /// treated as a new sole waiter.
        /// </summary>
        private static void OnCallSuccessList(string url, Texture2D tex)
        {
            List<DLInfo> queue = loadFinishCallDict[url];

            List<DLInfo> list = new List<DLInfo>();
            for (int i = queue.Count - 1; i >= 0; i--)
            {
                list.Add(queue[i]);
                queue.RemoveAt(i);
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].OnSuccess.Call<Texture2D>(tex);
            }
        }
        /// <summary>
        /// Same ordering and emptying as OnCallSuccessList, but calls each OnFailed with no
        /// arguments.
        /// </summary>
        private static void OnCallFailList(string url)
        {
            List<DLInfo> queue = loadFinishCallDict[url];

            List<DLInfo> list = new List<DLInfo>();
            for (int i = queue.Count - 1; i >= 0; i--)
            {
                list.Add(queue[i]);
                queue.RemoveAt(i);
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].OnFailed.Call();
            }
        }

        /// <summary>
        /// Builds every path for a request. Example: relaPath "a/b.jpg" with no local copy and
        /// isThumbnail true gives url externalHost/a/b.jpg and dlKey
        /// externalHost/a/b.jpg_Thumbnail. Thumbnail and full-size requests for the same file
        /// therefore never share a waiter list. Once the file exists locally, both use the local
        /// host instead.
        /// </summary>
        private static DLInfo GetDLInfo(string relaPath, int width, int height, bool isThumbnail, LuaFunction OnSuccess, LuaFunction OnFailed)
        {
            DLInfo dlInfo = new DLInfo();
            using (CString.Block())
            {
                CString cStr = CString.Alloc(64);
                //通过路径获取本地全路径
                cStr.Append(PathManager.photoAlbumLocalHost).Append("/").Append(relaPath);
                dlInfo.localPathName = cStr.ToString();

                //通过路径获取本地台标全路径
                cStr.Clear();
                cStr.Append(PathManager.photoAlbumLocalHostThumbnail).Append("/").Append(relaPath);
                dlInfo.localThumPathName = cStr.ToString();

                //isThumbnail, 是否是台标。
                dlInfo.isThumbnail = isThumbnail;

                //是否本地已存图片
                dlInfo.writeToLocal = !File.Exists(dlInfo.localPathName);

                //判空是否下载图片还是本地读取, 如有找不到则下载。
                string remoteHost = PathManager.photoAlbumExternalHost;
                if (!dlInfo.writeToLocal)
                    remoteHost = PathManager.photoAlbumLocalHost;

                //通过Host获取Web WWW下载全路径。
                cStr.Clear();
                // dlKey is built from the raw path and, unlike url, is not slash-normalized.
                cStr.Append(remoteHost).Append("/").Append(relaPath).Append(isThumbnail ? "_Thumbnail" : string.Empty);
                string loopKey = cStr.ToString();

                cStr.Clear();
                cStr.Append(remoteHost).Append("/").Append(relaPath);
                dlInfo.url = cStr.ToString();
                // A pair of backslashes, and then any single backslash, each become one forward
                // slash.
                dlInfo.url = dlInfo.url.Replace("\\\\", "/").Replace("\\", "/");
                //以URL作为记录, 判断当前下载内容是否已存在。 存在则都后回调。
                dlInfo.dlKey = loopKey;
                //指定图片的尺寸。
                dlInfo.width = width;
                dlInfo.height = height;
                dlInfo.OnSuccess = OnSuccess;
                dlInfo.OnFailed = OnFailed;
            }
            return dlInfo;
        }

        /// <summary>
        /// Value type, so each queued item and each waiter-list entry carries its own copy of the
        /// paths and callbacks.
        /// </summary>
        internal struct DLInfo
        {
            public string dlKey;
            public string url;
            public string localPathName;
            public string localThumPathName;
            public bool writeToLocal;
            public bool isThumbnail;
            public int width;
            public int height;
            public LuaFunction OnSuccess;
            public LuaFunction OnFailed;
        }

        /// <summary>
        /// 检查或是生成对应缩略图，如果原图存在
        /// </summary>
        /// <param name="relaPath"></param>
        /// <returns></returns>
        public static bool CheckOrCreateThumbnail(string relaPath)
        {
            // Returns true if the thumbnail file exists and false if neither it nor the original
            // exists. Otherwise it starts reading the original, returns true at once and writes
            // the thumbnail later in the callback, so a true result does not mean the file is
            // already on disk.
            string thumPathName;
            string localPathName;
            using (CString.Block())
            {
                CString cStr = CString.Alloc(64);
                //通过路径获取本地台标全路径
                cStr.Append(PathManager.photoAlbumLocalHostThumbnail).Append("/").Append(relaPath);
                thumPathName = cStr.ToString();

                if (File.Exists(thumPathName))
                    return true;

                //通过路径获取本地全路径
                cStr.Clear();
                cStr.Append(PathManager.photoAlbumLocalHost).Append("/").Append(relaPath);
                localPathName = cStr.ToString();

                if (!File.Exists(localPathName))
                    return false;
            }

            //本地载入原图生成缩略图
            HttpDownLoaderManager.Instance.StartDownload(string.Empty, localPathName, (rd) =>
            {
                Texture2D localTexture = new Texture2D(2, 2, TextureFormat.PVRTC_RGB4, false);
                localTexture.LoadImage(rd.contentBytes);
                localTexture.Apply();

                // GetAndSaveThumbnail writes the result to thumPathName; the returned texture is
                // held only in this local variable.
                Texture2D thumbnail = GetAndSaveThumbnail(localTexture, 0.3f, thumPathName, thumPathName.EndsWith(".png"));
                Resources.UnloadUnusedAssets();

            }, HttpDownLoaderManager.DownLoadType.texture);

            return true;
        }
        /// <summary>
        /// 释放所有已加载的台标贴图
        /// </summary>
        public static void ReleaseAllLoadedThumTextureDict()
        {
            // Destroying these textures invalidates any reference Lua callers still hold.
            // Full-size textures in loadTextureDict are left untouched.
            foreach (var kv in loadThumTextureDict)
                UnityEngine.Object.Destroy(kv.Value);
            loadThumTextureDict.Clear();
            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// 保存并得到台标, UNITY提供的工具得到的颜色错误, 且部分机型不能提供RGB24 DXT1等格式图片, 所以采用CPU方式缩小图片。
        /// </summary>
        /// <param name="tex"></param>
        /// <param name="scale"></param>
        /// <param name="thumSavePath"></param>
        /// <param name="isPng"></param>
        [NoToLua]
        private static Texture2D GetAndSaveThumbnail(Texture2D tex, float scale, string thumSavePath, bool isPng)
        {
            // Every caller here passes a scale of 0.3. The output format follows the save path:
            // PNG when it ends in .png, otherwise JPG.
            Texture2D readTexture = GeneralUtil.ScaleTexture(tex, scale);

            //注意图片细节会丢失, 压缩过大后导致图片有部分细节丢失, 背景黑色.png
            byte[] buffers = isPng ? readTexture.EncodeToPNG() : readTexture.EncodeToJPG();
            string directory = System.IO.Path.GetDirectoryName(thumSavePath);
            // Creates the thumbnail folder on first use, so WriteAllBytes does not fail on a
            // missing directory.
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            File.WriteAllBytes(thumSavePath, buffers);

            // Returns the scaled texture, which callers cache by thumbnail path and hand to Lua.
            return readTexture;
        }
        #endregion
    }
}
