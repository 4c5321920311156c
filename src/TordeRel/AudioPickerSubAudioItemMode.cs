/*
 * Declares whether a sub item is a clip or an item, and nine pick modes with explicit values 0 to
 * 8, Disabled being 0.
 */
namespace TordeRel
{
    public enum AudioSubItemType
    {
        Clip,
        Item
    }

    public enum AudioPickSubItemMode
    {
        Disabled = 0,
        Random = 1,
        RandomNotSameTwice = 2,
        Sequence = 3,
        SequenceWithRandomStart = 4,
        AllSimultaneously = 5,
        TwoSimultaneously = 6,
        StartLoopSequenceWithFirst = 7,
        RandomNotSameTwiceOddsEvens = 8
    }
}
