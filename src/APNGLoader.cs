/*
 * Downloads an APNG from apngUrl when the object starts and passes the bytes to an APNGPlayer on
 * the same GameObject, adding one if none exists. It then shows the player's render texture on a
 * RawImage, a MeshRenderer's material, or both, and starts playback. Nothing happens if the URL is
 * empty. The coroutine ends with a warning if neither display component is present or the request
 * fails.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class APNGLoader : MonoBehaviour
{
    public string apngUrl;


    private RawImage rawImage;
    private MeshRenderer meshRenderer;

    private IEnumerator Start()
    {
        rawImage = GetComponent<RawImage>();
        meshRenderer = GetComponent<MeshRenderer>();

        if (rawImage == null && meshRenderer == null)
        {
            Debug.LogWarning("apng no RawImage or MeshRenderer");
            yield break;
        }

        if (!string.IsNullOrEmpty(apngUrl))
        {
            using (var uwr = UnityWebRequest.Get(apngUrl))
            {
                yield return uwr.Send();
                if (uwr.isError)
                {
                    Debug.LogWarning("apng download error " + apngUrl);
                    yield break;
                }
                else
                {
                    var data = uwr.downloadHandler.data;
                    var player = GetComponent<APNGPlayer>();
                    if (player == null)
                    {
                        player = gameObject.AddComponent<APNGPlayer>();

                    }
                    // Load must run before RenderTexture is read, because the texture is created
                    // there. A failed Load only logs, so a freshly added player leaves it unset.
                    player.Load(data);

                    if (rawImage != null)
                    {
                        rawImage.texture = player.RenderTexture;
                    }

                    if (meshRenderer != null && meshRenderer.material != null)
                    {
                        // Assumes the material's shader reads its main texture from the _MainTex
                        // property.
                        meshRenderer.material.SetTexture("_MainTex", player.RenderTexture);
                    }

                    player.Play();
                }
            }
        }
    }
}
