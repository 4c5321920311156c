/*
 * One message with its sender's id, names and scores; every number defaults to -1 and every string
 * to empty.
 */
using UnityEngine;
using ProtoBuf;


namespace EvlaVia
{
    public class MessageD
    {
        //信息
        public int UserId = -1;
        public string MPName = string.Empty;
        public string ZJName = string.Empty;
        public int EXP = -1;
        public int DWFen = -1;
        public int ZhuanshiI = -1;
        public string Message = string.Empty;
    }
}
