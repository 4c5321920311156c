
/*
 * Plain mutable holder of five flags, a JuezhaoType, two ints and two BuffD objects, with no
 * behavior.
 */
namespace EvlaVia
{
    class GongFangD
    {
        public bool IsMingzhong;
        public bool IsZhaojia;
        public bool IsBaoji;
        public bool IsFangHuti;
        public bool IsJuezhao;
        public EnumJuezhaoType JuezhaoType; 
        public int Value;
        public int DuociNum;
        /// <summary>
        /// Buff and DeBuff each start as a separate new instance rather than null.
        /// </summary>
        public BuffD Buff = new BuffD();
        public BuffD DeBuff = new BuffD();
    }
}
