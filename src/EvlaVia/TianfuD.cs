/*
 * Plain data for one talent: up to two extra-attribute types with their values, filled by
 * TianfuFun.
 */
namespace EvlaVia
{
    public class TianfuD
    {
        public string ZKey;
        public string Name;
        public string Description = string.Empty;
        public EnumFujiaSX Type1;
        public EnumFujiaSX Type2;
        public float Value1;
        public float Value2;
    }
}
