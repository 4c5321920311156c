/*
 * Groups two RenD objects, one JHRenD and an EnumXYXType, all created non-null, with Type starting
 * at None.
 */
using System;

namespace EvlaVia
{
    public class XYXInfo
    {
        public RenD EnterRen = new RenD();
        public RenD GuanxiRen = new RenD();
        public JHRenD GuanxiJHRen = new JHRenD();
        public EnumXYXType Type = EnumXYXType.None;
    }
}
