/*
 * Plays a decoded APNG frame by frame into a RenderTexture sized to its default image. Load parses
 * the bytes and allocates that target plus a same-size snapshot texture. Play then runs one
 * coroutine that, for each frame, applies the previous frame's dispose op, snapshots the canvas,
 * draws the new frame by its blend op and waits out its delay. Pause and Resume flip a flag that
 * is checked between frames. Stop, or the end of playback, releases both textures, so Load has to
 * run again to get new ones.
 */
using System;
using System.Collections;
using UnityEngine;

public class APNGPlayer : MonoBehaviour
{
    private LibAPNG.APNG apng;

    private RenderTexture renderTexture;
    private Texture2D prevRenderTexture;

    /// <summary>
    /// Static fields are shared by every player and created lazily on first use.
    /// </summary>
    private static Texture2D transparentTexture;
    private static Material material;

    private bool pause;
    private bool loop;

    private IEnumerator playCoroutine;

    public RenderTexture RenderTexture
    {
        get { return renderTexture; }
    }

    public Action<APNGPlayer> OnComplete { get; set; }

    /// <summary>
    /// A 2x2 fully transparent texture, drawn through Material to clear a rectangle for background
    /// disposal.
    /// </summary>
    private static Texture2D TransparentTexture
    {
        get
        {
            if(transparentTexture == null)
            {
                transparentTexture = new Texture2D(2, 2, TextureFormat.RGBA32, false, false);
                transparentTexture.name = "apng";
                Color color = new Color(0, 0, 0, 0);
                for (var x = 0; x < transparentTexture.width; x++)
                {
                    for (var y = 0; y < transparentTexture.height; y++)
                    {
                        transparentTexture.SetPixel(x, y, color);
                    }
                }
                transparentTexture.Apply();
            }
            return transparentTexture;
        }
    }

    private static Material Material
    {
        get
        {
            if(material == null)
            {
                // The shader is looked up by name at runtime. It serves both background clearing
                // and source blending.
                Shader shader = Shader.Find("Custom/apng");
                material = new Material(shader);
            }
            return material;
        }
    }

    public void Load(byte[] data)
    {
        // Failures are logged, not rethrown. If parsing fails on a fresh player, apng stays null
        // and Play refuses to start.
        try
        {
            apng = new LibAPNG.APNG(data);
            // A temporary render texture with no depth buffer, sized from the default image's
            // frame control chunk. It must be returned with ReleaseTemporary, which
            // DestroyTextures does.
            renderTexture = RenderTexture.GetTemporary((int)apng.DefaultImage.fcTLChunk.Width, (int)apng.DefaultImage.fcTLChunk.Height, 0);
            renderTexture.name = "apng";

            prevRenderTexture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false, false);
            prevRenderTexture.name = "apng";

            pause = false;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex, this.gameObject);
        }
        
    }

    public void Play()
    {
        if (apng == null)
        {
            Debug.LogWarning("apng not load, cannot play", this.gameObject);
            return;
        }
        // Only one playback coroutine runs at a time, so calling Play again while it is playing
        // does nothing.
        if (playCoroutine == null)
        {
            StartCoroutine(playCoroutine = PlayAnimation());
        }
    }

    public void Pause()
    {
        pause = true;
    }

    public void Resume()
    {
        pause = false;
    }

    public void Stop()
    {
        // Textures are released here only while playback is running.
        if (playCoroutine != null)
        {
            StopCoroutine(playCoroutine);
            playCoroutine = null;

            DestroyTextures();
        }
    }


    private IEnumerator PlayAnimation()
    {
        LibAPNG.Frame[] frames = apng.Frames;
        do
        {
            for (var i = 0; i < frames.Length; i++)
            {
                LibAPNG.Frame curFrame = frames[i];
                LibAPNG.Frame prevFrame = i > 0 ? frames[i - 1] : null;
                
                RenderFrame(curFrame, prevFrame, Material);

                // The delay is DelayNum/DelayDen seconds, with a denominator of 0 treated as 100.
                // For example, 5/100 gives 0.05 s, and 1/0 gives 0.01 s.
                float delay = (float)curFrame.fcTLChunk.DelayNum / (curFrame.fcTLChunk.DelayDen == 0 ? 100f : (float)curFrame.fcTLChunk.DelayDen);
                yield return new WaitForSeconds(delay);

                //Pause
                while (pause)
                {
                    // Polls once per engine frame until Resume clears the flag. A pause takes hold
                    // only after the current frame's delay has ended.
                    yield return null;
                }
            }
        } while (loop);

        // Clearing playCoroutine lets a later Play start again; OnComplete is notified last.
        DestroyTextures();

        playCoroutine = null;
        if (OnComplete != null)
        {
            OnComplete(this);
        }
    }

    private void RenderFrame(LibAPNG.Frame curFrame, LibAPNG.Frame prevFrame, Material mat)
    {
        // The active target and the GL matrix are saved here and restored at the end, so this
        // drawing leaves other rendering state untouched.
        RenderTexture active = RenderTexture.active;
        RenderTexture.active = RenderTexture;

        GL.PushMatrix();
        // Pixel coordinates with the top edge at 0 match the top-left-based offsets in the fcTL
        // chunks.
        GL.LoadPixelMatrix(0, renderTexture.width, renderTexture.height, 0);

        // clear region as per dispose op of prev frame
        if (prevFrame != null)
        {
            switch (prevFrame.fcTLChunk.DisposeOp)
            {
                case LibAPNG.DisposeOps.APNGDisposeOpNone:
                    break;
                case LibAPNG.DisposeOps.APNGDisposeOpPrevious:
                    // Restores the snapshot taken just before the previous frame was drawn,
                    // undoing that frame.
                    Graphics.CopyTexture(prevRenderTexture, renderTexture);
                    break;
                case LibAPNG.DisposeOps.APNGDisposeOpBackground:
                    Rect rect = new Rect(prevFrame.fcTLChunk.XOffset, prevFrame.fcTLChunk.YOffset, prevFrame.fcTLChunk.Width, prevFrame.fcTLChunk.Height);
                    // Clears the previous frame's rectangle to transparent through the custom
                    // material.
                    Graphics.DrawTexture(rect, TransparentTexture, mat);
                    break;
            }
        }


        // The snapshot must come after disposal and before drawing, so it holds the canvas as it
        // stood before this frame. The next call needs that state if this frame's dispose op is
        // Previous.
        Graphics.CopyTexture(renderTexture, prevRenderTexture);


        // LoadImage replaces the placeholder size with the decoded PNG's. A texture is created and
        // destroyed for every frame rendered.
        Texture2D texture = new Texture2D(0, 0);
        texture.name = "apng";

        byte[] textureData = curFrame.GetStream().ToArray();
        texture.LoadImage(textureData);

        Rect rect2 = new Rect(curFrame.fcTLChunk.XOffset, curFrame.fcTLChunk.YOffset, curFrame.fcTLChunk.Width, curFrame.fcTLChunk.Height);

        // Over draws with DrawTexture's default material, while Source draws through the custom
        // material.
        switch (curFrame.fcTLChunk.BlendOp)
        {
            case LibAPNG.BlendOps.APNGBlendOpOver:
                Graphics.DrawTexture(rect2, texture);
                break;

            case LibAPNG.BlendOps.APNGBlendOpSource:
                Graphics.DrawTexture(rect2, texture, mat);
                break;
        }
        
        GameObject.Destroy(texture);

        GL.PopMatrix();
        RenderTexture.active = active;
    }

    private void DestroyTextures()
    {
        // Null checks let this run more than once, for example when playback ends and again in
        // OnDestroy.
        if (renderTexture != null)
        {
            RenderTexture.ReleaseTemporary(renderTexture);
            renderTexture = null;
        }
        if (prevRenderTexture != null)
        {
            Destroy(prevRenderTexture);
            prevRenderTexture = null;
        }
    }

    void OnDestroy()
    {
        DestroyTextures();
    }
}
