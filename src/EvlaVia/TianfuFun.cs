/*
 * Builds a TianfuD from the Tianfu table in SQLite by key. Type1 and Value1 are always read, and
 * Enum.Parse throws if the stored Type1 text is not an EnumFujiaSX name. The second pair is read
 * only when Type2 is not 'None'; otherwise Type2 keeps the enum default and Value2 stays 0. GO
 * holds one shared instance.
 */
using System;
using UnityEngine;

namespace EvlaVia
{
    public class TianfuFun
    {
        public TianfuD SCTianfuD(string CoZKey)
        {
            TianfuD nD = new TianfuD();
            SQLiteHelper sh = new SQLiteHelper();
            nD.ZKey = CoZKey;
            nD.Name = sh.QueryString("Tianfu", "Name", CoZKey);
            nD.Description = sh.QueryString("Tianfu", "Description", CoZKey);
            nD.Type1 = (EnumFujiaSX)Enum.Parse(typeof(EnumFujiaSX), sh.QueryString("Tianfu", "Type1", CoZKey));
            nD.Value1 = sh.QueryFloat("Tianfu", "Value1", CoZKey);
            if (sh.QueryString("Tianfu", "Type2", CoZKey) != "None")
            {
                nD.Type2 = (EnumFujiaSX)Enum.Parse(typeof(EnumFujiaSX), sh.QueryString("Tianfu", "Type2", CoZKey));
                nD.Value2 = sh.QueryFloat("Tianfu", "Value2", CoZKey);
            }
            return nD;
        }
        #region unity
        public static TianfuFun GO { get; private set; }
        static TianfuFun()
        {
            GO = new TianfuFun();
        }
        #endregion
    }
}
