/* Stand-in for DordatorRenderMediaSurface: initialises each media surface at once with a new video texture id. */
typedef void (*SurfaceInited)(int mediaSurfaceId, int videoTextureId);

static int sNextTextureId = 1;

void QRD_Media_Surface_CreateMediaSurface(int mediaSurfaceId, SurfaceInited onInited)
{
    int textureId = __atomic_fetch_add(&sNextTextureId, 1, __ATOMIC_SEQ_CST);
    if (onInited)
        onInited(mediaSurfaceId, textureId);
}

void QRD_Media_Surface_BindRenderTexture(int mediaSurfaceId, void* renderTextureId, int renderWidth, int renderHeight, int videoWidth, int videoHeight) {}

void QRD_Media_Surface_SetSkipFrame(int mediaSurfaceId, int skipCount) {}
