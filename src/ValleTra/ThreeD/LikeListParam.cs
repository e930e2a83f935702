/*
 * Value struct of like-list parameters holding IDs, a subject flag and a name; it is copied whole
 * on assignment.
 */
namespace ValleTra.ThreeD
{
    public struct LikeListParam
    {
        //专辑Id
        public uint chnId;
        //当前播放工程id
        public ulong qpId;
        //详情页当前选择影片index
        public ulong detailQpId;
        //标记是否是专题
        public bool isSubject;
        //专辑名称
        public string name;
    }

}
