/*
 * Plain data with no logic: a key and name, Huihe and NeedLevel numbers, a Didian string and two
 * name-and-count pairs. Every field starts at its type default, so the strings start as null.
 */
namespace EvlaVia
{
    public class ZhuxianD
    {
        public string ZKey;
        public string Name;
        public int Huihe;
        public int NeedLevel;
        public string Didian;
        public string JHRenName;
        public int JHRenCount;
        public string JHSkillName;
        public int JHSkillCount;
    }
}
