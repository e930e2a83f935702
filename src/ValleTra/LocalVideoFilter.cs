using UnityEngine;

namespace ValleTra
{
    enum LocalVideoFilter
    {
        /// <summary>
        /// NewImport has no ordering comment. The other three filters each document their sort
        /// direction.
        /// </summary>
        NewImport,
        Latest,    // descending order of file properties based on time    
        Longest,   // descending order of file properties based on length   
        Shortest   // ascending order of file properties based on length
    }
}
