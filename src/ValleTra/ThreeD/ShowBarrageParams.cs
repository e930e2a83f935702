/*
 * Barrage display inputs: a 360-video flag and an untyped ArrayList; copying the struct shares the
 * same list instance.
 */
using System.Collections;
using System.Collections.Generic;

namespace ValleTra.ThreeD
{
    public struct ShowBarrageParams
    {
        public bool Is360Video;
        public ArrayList List;
    }
}
