/*
 * Data holders for view items. DataItem, a component, carries channel, tag and album IDs plus
 * album data, poster mesh coordinates and mark flags, while DataPageSwitch carries only the three
 * IDs.
 */
using UnityEngine;

namespace ValleTra
{
    // 视图数据
    public class DataItem : MonoBehaviour
    {
        #region variate
        public uint ChannelID;  //频道ID
        public uint TagID;      //标签ID
        public uint AlbumID;    //专辑ID
        public bool mBNeedUpdate;   //需要重新更海报

        //vr-server 发来数据
        public qv_album_info AlbumInfo;
        public UiAlbumAbstract AlbumAbstract;

        public Vector2[] MeshFilter;
        public PosterMarkFlag MarkStatus;
        public Vector2[] MarkMeshFilter;

        public PosterMarkFlag PanoramaMarkStatus;
        public Vector2[] PanoramaMarkMeshFilter;

        public bool Enable;
        #endregion

        /// <summary>
        /// AlbumID and the other fields keep their defaults, so AlbumID is 0 until set.
        /// </summary>
        public DataItem(uint channelId, uint tagId)
        {
            ChannelID = channelId;
            TagID = tagId;
        }

        public DataItem()
        {
            
        }

        /// <summary>
        /// Resets the IDs and the update flag only; album data, mesh arrays, mark flags and Enable
        /// keep their values.
        /// </summary>
        public void Clear()
        {
            ChannelID = 0;
            TagID = 0;
            AlbumID = 0;
            mBNeedUpdate = false;
        }
    }

    public class DataPageSwitch
    {
        public uint ChannelID;  //频道ID
        public uint TagID;      //标签ID
        public uint AlbumID;    //专辑ID

        /// <summary>
        /// AlbumID is left at 0 unless it is assigned afterwards.
        /// </summary>
        public DataPageSwitch(uint channelId, uint tagId)
        {
            ChannelID = channelId;
            TagID = tagId;
        }
    }
}
