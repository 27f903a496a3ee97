/*
 * Declares the case option and the encoding indexes passed to ConvertFont. iNotKnown (-1) marks an
 * unmapped index.
 */
namespace ConvertDB
{
    public enum FontCase
    {
        UpperCase = 0,
        LowerCase = 1,
        Normal = 2,
    }

    public enum FontIndex
    {
        iNotKnown = -1,
        iNCR = 0,
        iUTF = 1,
        iTCV = 2,
        iVNI = 3,
        iCP1258 = 4,
        iUTH = 5,
        iUNI = 6,
        iNOSIGN = 7,
        iVIQ = 8,
    }
}
