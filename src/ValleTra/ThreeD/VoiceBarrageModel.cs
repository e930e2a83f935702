namespace ValleTra.ThreeD
{
    /// <summary>
    /// The video the voice barrage is about: its channel, its id, the live room a barrage is
    /// posted to and the play position in seconds.
    /// </summary>
    public class VoiceBarrageModel
    {
        public int ChnId { get; private set; }
        public int QpId { get; private set; }
        public long RoomId { get; private set; }
        public uint VideoPosition { get; set; }

        public void SetData(int chnId, int qpId, long roomId)
        {
            ChnId = chnId;
            QpId = qpId;
            RoomId = roomId;
        }
    }
}
