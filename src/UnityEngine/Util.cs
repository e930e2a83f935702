using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using ValleTra;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Util
    {
        public static bool CheckAvailableSpaceEnough(bool force = false)
        {
            if (force)
            {
#if UNITY_ANDROID
                                if (ValleTra.PlatformManager.CheckIfPSVR())
                                    return true;
                                if (ValleTra.PlatformManager.CheckIfFullCardboardCategory())
                                    return true;

                                long space = Util.GetPhoneSpaceLeft();
                                ValleTra.DordatorLog.Log("Free Space is: " + space);
                                long neededSpace = 80 * 1024 * 1024;
                                long cacheSpace = 60 * 1024 * 1024;
                                long occupiedCacheSpace = Caching.spaceOccupied;
                                if (space > neededSpace || (space + occupiedCacheSpace) > neededSpace)
                                {
                                    mSpaceIsEnough = true;
                                    Caching.maximumAvailableDiskSpace = cacheSpace;
                                }
                                else
                                {
                                    mSpaceIsEnough = false;
                                    Caching.CleanCache();
                                    Caching.maximumAvailableDiskSpace = 0;
                                }
#endif
            }
            return mSpaceIsEnough;
        }

        public static bool mSpaceIsEnough = true;

        public static void SetText(GameObject go, string text)
        {
            go.transform.Find("text").GetComponent<TextMesh>().text = text;
        }

        public static void SetTexture(GameObject go, Texture2D tex, bool beSharedMaterial = false)
        {
            MeshRenderer renderer = go.GetComponent<MeshRenderer>();
            if (renderer != null)
            {
                if (beSharedMaterial)
                {
                    renderer.sharedMaterial.mainTexture = tex;
                }
                else
                {
                    renderer.material.mainTexture = tex;
                }
            }
        }


        public static void ShowOrNot(GameObject go, bool show, bool bShowSelfOnly = false)
        {
            if (show)
            {
                Show(go, bShowSelfOnly);
            }
            else
            {
                Hide(go, bShowSelfOnly);
            }
        }

        public static void SetVisible(GameObject go, bool show, bool bShowSelfOnly = false)
        {
            if (show)
            {
                Show(go, bShowSelfOnly);
            }
            else
            {
                Hide(go, bShowSelfOnly);
            }
        }

        public static void Show(GameObject go, bool bShowSelfOnly = false)
        {
            if (bShowSelfOnly && go!=null)
            {
                MeshRenderer mr = go.GetComponent<MeshRenderer>();
                if (mr != null)
                {
                    mr.enabled = true;
                }

                UnityEngine.UI.Image img = go.GetComponent<UnityEngine.UI.Image>();
                if (img != null)
                {
                    img.enabled = true;
                }

                UnityEngine.UI.RawImage img2 = go.GetComponent<UnityEngine.UI.RawImage>();
                if (img2 != null)
                {
                    img2.enabled = true;
                }

                UnityEngine.UI.Text[] uitexts = go.GetComponentsInChildren<UnityEngine.UI.Text>();
                for (int u = 0; u < uitexts.Length; u++)
                {
                    uitexts[u].enabled = true;
                }
            }
            else if (go!=null)
            {

                MeshRenderer[] meshrenders = go.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < meshrenders.Length; i++)
                {
                    meshrenders[i].enabled = true;
                }

                UnityEngine.UI.Image[] imgs = go.GetComponentsInChildren<UnityEngine.UI.Image>();
                for (int i = 0; i < imgs.Length; i++)
                {
                    imgs[i].enabled = true;
                }

                UnityEngine.UI.RawImage[] imgs2 = go.GetComponentsInChildren<UnityEngine.UI.RawImage>();
                for (int i = 0; i < imgs2.Length; i++)
                {
                    imgs2[i].enabled = true;
                }

                UnityEngine.UI.Text[] uitexts = go.GetComponentsInChildren<UnityEngine.UI.Text>();
                for (int u = 0; u < uitexts.Length; u++)
                {
                    uitexts[u].enabled = true;
                }
            }
        }

        public static void Hide(GameObject go, bool bHideSelfOnly = false)
        {
            if (bHideSelfOnly && go!=null)
            {
                MeshRenderer mr = go.GetComponent<MeshRenderer>();
                if (mr != null)
                {
                    mr.enabled = false;
                }

                UnityEngine.UI.Image img = go.GetComponent<UnityEngine.UI.Image>();
                if (img != null)
                {
                    img.enabled = false;
                }

                UnityEngine.UI.RawImage img2 = go.GetComponent<UnityEngine.UI.RawImage>();
                if (img2 != null)
                {
                    img2.enabled = false;
                }

                UnityEngine.UI.Text uitext = go.GetComponent<UnityEngine.UI.Text>();
                if (uitext != null)
                {
                    uitext.enabled = false;
                }
            }
            else if (go!=null)
            {

                MeshRenderer[] meshrenders = go.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < meshrenders.Length; i++)
                {
                    meshrenders[i].enabled = false;
                }

                UnityEngine.UI.Image[] imgs = go.GetComponentsInChildren<UnityEngine.UI.Image>();
                for (int i = 0; i < imgs.Length; i++)
                {
                    imgs[i].enabled = false;
                }

                UnityEngine.UI.RawImage[] imgs2 = go.GetComponentsInChildren<UnityEngine.UI.RawImage>();
                for (int i = 0; i < imgs2.Length; i++)
                {
                    imgs2[i].enabled = false;
                }

                UnityEngine.UI.Text[] uitexts = go.GetComponentsInChildren<UnityEngine.UI.Text>();
                for (int u = 0; u < uitexts.Length; u++)
                {
                    uitexts[u].enabled = false;
                }
            }
        }

        public static void SetCollider(GameObject go, bool enable, bool bSelfOnly = false)
        {
            if (enable)
            {
                EnableCollider(go, bSelfOnly);
            }
            else
            {
                DisableCollider(go, bSelfOnly);
            }
        }

        public static void EnableCollider(GameObject go, bool bSelfOnly = false)
        {
            if (bSelfOnly && go != null)
            {
                MeshCollider clider;
                clider = go.GetComponent<MeshCollider>();
                if (clider != null)
                {
                    clider.enabled = true;
                }

                BoxCollider bx;
                bx = go.GetComponent<BoxCollider>();
                if (bx != null)
                {
                    bx.enabled = true;
                }
            }
            else if (go != null)
            {
                MeshCollider[] clider = go.GetComponentsInChildren<MeshCollider>();
                for (int i = 0; i < clider.Length; i++)
                {
                    clider[i].enabled = true;
                }

                BoxCollider[] bx = go.GetComponentsInChildren<BoxCollider>(true);
                for (int i = 0; i < bx.Length; i++)
                {
                    bx[i].enabled = true;
                }
            }
        }

        public static void DisableCollider(GameObject go, bool bSelfOnly = false)
        {
            if (bSelfOnly && go != null)
            {
                MeshCollider clider;
                clider = go.GetComponent<MeshCollider>();
                if (clider != null)
                {
                    clider.enabled = false;
                }

                BoxCollider bx;
                bx = go.GetComponent<BoxCollider>();
                if (bx != null)
                {
                    bx.enabled = false;
                }
            }
            else if (go != null)
            {
                MeshCollider[] clider = go.GetComponentsInChildren<MeshCollider>();
                for (int i = 0; i < clider.Length; i++)
                {
                    clider[i].enabled = false;
                }

                BoxCollider[] bx = go.GetComponentsInChildren<BoxCollider>();
                for (int i = 0; i < bx.Length; i++)
                {
                    bx[i].enabled = false;
                }
            }
        }

        public static void SetMeshUv(GameObject gameObj, LitJson.JsonData atlasJsonData, string textureName, Vector2[] uvFactor,
            ValleTra.OverlayValue overlayValue = ValleTra.OverlayValue.None)
        {
            LitJson.JsonData sizeJsonData = atlasJsonData["meta"]["size"];
            int atlasWidth = int.Parse(sizeJsonData["w"].ToString());
            int atlasHeight = int.Parse(sizeJsonData["h"].ToString());
            LitJson.JsonData frameJsonData = atlasJsonData["frames"][textureName]["frame"];
            int selfWidth = int.Parse(frameJsonData["w"].ToString());
            int selfHeight = int.Parse(frameJsonData["h"].ToString());
            int texRectX = int.Parse(frameJsonData["x"].ToString());
            int texRectY = int.Parse(frameJsonData["y"].ToString());
            texRectY = atlasHeight - texRectY - selfHeight;
            Rect texRect = new Rect(
                texRectX * (1.0f / atlasWidth),
                texRectY * (1.0f / atlasHeight),
                selfWidth * (1.0f / atlasWidth),
                selfHeight * (1.0f / atlasHeight)
            );

            MeshFilter mesh = gameObj.GetComponent<MeshFilter>();
            Vector2[] uv = new Vector2[uvFactor.Length];
            for (int i = 0; i < uvFactor.Length; i++)
            {
                uv[i] = new Vector2(texRect.x + texRect.width * uvFactor[i].x, texRect.y + texRect.height * uvFactor[i].y);
            }
            Material mat = gameObj.GetComponent<MeshRenderer>().sharedMaterial;
            if (overlayValue != ValleTra.OverlayValue.None)
            {
                mat.renderQueue = (int)overlayValue;
            }
            mesh.mesh.uv = uv;
        }

        public static void SetMeshUv(GameObject gameObj, Texture2D tex, Rect rect, Vector2[] uvFactor,
            ValleTra.OverlayValue overlayValue = ValleTra.OverlayValue.None)
        {
            MeshRenderer meshrenderer = gameObj.GetComponent<MeshRenderer>();//shared 会修改材质本身
            meshrenderer.sharedMaterial.mainTexture = tex;
            MeshFilter mesh = gameObj.GetComponent<MeshFilter>();
            Vector2[] uv = new Vector2[uvFactor.Length];
            for (int i = 0; i < uvFactor.Length; i++)
            {
                uv[i] = new Vector2(rect.x + rect.width * uvFactor[i].x, rect.y + rect.height * uvFactor[i].y);
            }

            if (overlayValue != ValleTra.OverlayValue.None)
            {
                meshrenderer.sharedMaterial.renderQueue = (int)overlayValue;
            }
            mesh.mesh.uv = uv;
        }

        public static Texture2D TextureAtlas(Texture2D[] textures, int size, out Rect[] rect)
        {
            Texture2D texture2d = new Texture2D(size, size, TextureFormat.RGBA32, false);
            texture2d.name = "Util.TextureAtlas";
            rect = null;
            if (texture2d != null)
            {
                rect = texture2d.PackTextures(textures, 2, size, false);
            }
            return texture2d;
        }

        public static void SetTextProperties(GameObject GO, string name, float characterSize, int fontSize = 0,float lineSpacing = 1.0f,
            TextAnchor anchor = TextAnchor.UpperLeft, TextAlignment alignment = TextAlignment.Left)
        {
            Transform tf = GO.transform.Find(name);
            if (tf != null)
            {
                GameObject dest = tf.gameObject;
                if (dest != null)
                {
                    TextMesh tm = dest.GetComponent<TextMesh>();
                    MeshRenderer mr = dest.GetComponent<MeshRenderer>();
                    if (tm != null && mr != null)
                    {
                        tm.characterSize = characterSize;
                        tm.fontSize = fontSize;
                        tm.lineSpacing = lineSpacing;
                        tm.richText = true;
                        tm.color = new Color(1, 1, 1);
                        tm.anchor = anchor;
                        tm.alignment = alignment;
                        tm.text = string.Empty;
                        tm.fontStyle = FontStyle.Normal;
                    }
                }
            }
        }

        public static void StaticBatching(Transform batchRoot)
        {
            List<GameObject> go2Combine = new List<GameObject>();
            for (int i = 0; i < batchRoot.childCount; i++)
            {
                Transform child = batchRoot.GetChild(i);
                child.gameObject.isStatic = true;
                go2Combine.Add(child.gameObject);
            }

            StaticBatchingUtility.Combine(go2Combine.ToArray(), batchRoot.gameObject);
        }

        public static void StaticBatching(Transform batchRoot, string[] filter, bool isPrefix = true)
        {
            List<GameObject> go2Combine = new List<GameObject>();
            for (int i = 0; i < batchRoot.childCount; i++)
            {
                Transform child = batchRoot.GetChild(i);
                bool isInFilter = false;
                for(int j = 0;j<filter.Length;j++){
                    if (isPrefix)
                    {
                        if (child.name.StartsWith(filter[j]))
                        {
                            isInFilter = true;
                            break;
                        }
                    }
                    else
                    {
                        if (child.name.Equals(filter[j]))
                        {
                            isInFilter = true;
                            break;
                        }
                    }
                }

                if(isInFilter)
                {
                    child.gameObject.isStatic = true;
                    go2Combine.Add(child.gameObject);
                }
                else
                {
                    child.gameObject.isStatic = false;
                }
            }

            StaticBatchingUtility.Combine(go2Combine.ToArray(), batchRoot.gameObject);
        }

        public static string DecryptDES(string pToDecrypt, string sKey)
        {
            pToDecrypt = pToDecrypt.Replace("-", "+");
            pToDecrypt = pToDecrypt.Replace("_", "/");
            pToDecrypt = pToDecrypt.Replace("~", "=");
            byte[] inputByteArray = Convert.FromBase64String(pToDecrypt);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
                des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
                MemoryStream ms = new MemoryStream();
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                    cs.Close();
                }
                string str = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                ms.Close();
                return str;
            }
        }

        public static string GetUUID(string key)
        {
            if (ValleTra.PlatformManager.CheckIfCBAndroidCellPhone())
            {
                string UUID = VRServiceManager.GetProcessService().GetSharedInfoAsString("systeminfo", "UUID");
                AndroidSystemInfoService sysInfo = VRServiceManager.GetSystemInfoService() as AndroidSystemInfoService;
                if (sysInfo != null)
                {
                    string id = sysInfo.GetUUID();
                    return id;
                }
                Debug.LogError("## channel id get fatal error null ##");
                return string.Empty;
            }
            string strUuid = Resources.Load<TextAsset>("uuid/sylevo").text;
            string decyrptUuid = DecryptDES(strUuid, key);
            return decyrptUuid;
        }

        public static string GetChannelName()
        {
            if (ValleTra.PlatformManager.CheckIfCBAndroidCellPhone())
            {
                AndroidSystemInfoService sysInfo = VRServiceManager.GetSystemInfoService() as AndroidSystemInfoService;
                if (sysInfo != null)
                {
                    string channelName2 = sysInfo.GetChannelName();
                    return channelName2;
                }

                ValleTra.DordatorLog.LogError(" Fatal Error channel Name is null");

                return string.Empty;
            }

            string channelName = Resources.Load<TextAsset>("uuid/qiyichannel").text;
            return channelName;
        }

        public static long GetPhoneSpaceLeft()
        {
            return ValleTra.VRServiceManager.GetSystemInfoService().GetFreeSpace();
        }

        public static long GetPhoneTotalSpace()
        {
            return ValleTra.VRServiceManager.GetSystemInfoService().GetTotalSpace();
        }

        public static int GetAndroidApiLevel()
        {
            using (AndroidJavaClass buildClass = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                int iSDKInt = buildClass.GetStatic<int>("SDK_INT");
                ValleTra.DordatorLog.Log("Current Android API Level:" + iSDKInt);
                return iSDKInt;
            }
        }

        public static void WriteJsonData(string alljson, string filename)
        {
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            FileStream fs = new FileStream(filename, FileMode.CreateNew, FileAccess.Write);
            byte[] bytes = Encoding.UTF8.GetBytes(alljson);
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();

        }
        public static JsonData GetJsonDatas(string filename)
        {
            string relevantMsg = ReadJsonFile(filename);
            if (relevantMsg != null)
                return JsonMapper.ToObject(relevantMsg);
            else
                return null;
        }

        public static string ReadJsonFile(string filename)
        {
            string fileInText = string.Empty;
            try
            {
                fileInText = System.IO.File.ReadAllText(filename);

            }
            catch (System.IO.IOException)
            {
                DordatorLog.Log(string.Format("{0} cannot be found", filename));
                return null;
            }
            catch (Exception e)
            {
                DordatorLog.Log(String.Format("Error happened when read file from {0}, error is {1}", filename, e.Message));
                return null;
            }

            return fileInText;
        }

        public static void LoadTextureFromFile(string filename, out Texture2D tex2D, int texSizeX, int texSizyY)
        {
            byte[] imgByte = null;
            FileStream files = new System.IO.FileStream(filename, FileMode.Open, FileAccess.Read);
            files.Seek(0, SeekOrigin.Begin);
            imgByte = new byte[files.Length];
            files.Read(imgByte, 0, (int)files.Length);
            files.Close();
            files.Dispose();
            files = null;
            tex2D = new Texture2D(texSizeX, texSizyY, TextureFormat.RGB24, false);
            tex2D.name = "Util.LoadTextureFromFile";
            tex2D.LoadImage(imgByte, true);
        }

        public static bool CheckDownloadFileExist(string filename, int iMinFileSize = 1024)
        {
            if (File.Exists(filename))
            {
                FileInfo f = new FileInfo(filename);
                if (f.Length < iMinFileSize)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public static void SaveJsonStringToFile(string rt, string filename)
        {
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            FileStream fs = new FileStream(filename, FileMode.CreateNew, FileAccess.Write);

            byte[] bytes = Encoding.UTF8.GetBytes(rt);
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
        }

        public static void Toast(string msg)
        {
            ValleTra.Toast toast = new ValleTra.Toast(null);
            toast.Show(msg);
        }

        public static bool IsEmail(string str_Email)
        {
            return Regex.IsMatch(str_Email, @"^([\w-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}" + @"|[0-9]{1,3})(\]?)$");
        }

        public static bool IsPhoneNumber(string str_Email)
        {
            return Regex.IsMatch(str_Email, @"^1\d{10}$");
        }

        public static bool IsNumber(string input)
        {
            if (string.IsNullOrEmpty(input))
                return false;
            return Regex.IsMatch(input, @"^\d+$");
        }

        public static bool IsDebugCommand(string cmd)
        {
            return !IsEmail(cmd) && !IsPhoneNumber(cmd) && cmd.StartsWith("dbg:");
        }

        public static void AppQuit()
        {
            ValleTra.DordatorLog.LogKeyInfo("Util.AppQuit: enter!!!!!!!!");
            if (ValleTra.ASRService.Initialized)
            {
                VRServiceManager.GetASRService().Release();
            }
            Application.Quit();
        }

        public static void SendPingbackWithLog(string title, string stackTrace)
        {
            VRServiceManager.GetStatisticService().OnError("Internal_ErrorCrashCSharp", title, stackTrace);
        }

        private const int mErrorPingbackLength = 10000;

        private static System.Random sRandom = new System.Random((int)TimerService.GetTimeStamp());

        public static int GetRandomInt(int max)
        {
            return sRandom.Next(max);
        }
    }
}
