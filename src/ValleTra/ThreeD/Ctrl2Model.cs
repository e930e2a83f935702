/*
 * Plain value struct that carries click type, request number and type, start and count together;
 * being a struct, it is copied whole on assignment.
 */
namespace ValleTra.ThreeD
{
    public struct Ctrl2Model
    {
        //点击类型
        public PlayLeftClickType clickType;
        //请求号
        public uint requestNo;
        //请求类型
        public PlayLeftType requestType;
        //sub.bar请求数量
        public uint start;
        //sub.bar请求结果数量
        public uint count;
    }

}
