/*
 * A debug MonoBehaviour for inspecting generated characters: pressing F5 loads a fixed list of 43
 * character keys and rewinds to the start, and each F9 press takes the next key and hands it to
 * ShowRenD. ShowRenD builds a player disciple and an NPC from that key through RenFun.GO, writes
 * their stats, skills and equipped items to the Unity console, and appends a one-line NPC summary
 * to Jilu.txt in the streaming assets folder. _nowI and _RenZkeyList are the only state Update and
 * ShowRenD share, so F9 only logs until F5 has filled the list.
 */
using System.Collections.Generic;
using LitJson;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityEngine.EventSystems;

namespace EvlaVia
{
    /// <summary>
    /// 获取武功
    /// </summary>
    public class JiaoseScene : MonoBehaviour
    {
        /// <summary>
        /// Index of the next key F9 will show; it reaches _RenZkeyList.Count once every key has
        /// been shown and stays there until F5 resets it to 0.
        /// </summary>
        int _nowI = 0;
        /// <summary>
        /// Keys fed to ShowRenD; empty until the first F5, and cleared before each refill so
        /// repeated presses never duplicate entries.
        /// </summary>
        List<string> _RenZkeyList = new List<string>();
        void Update()
        {
            // F5 both refills the list and resets the index, so pressing it mid-run restarts from
            // the first key.
            if (Input.GetKeyDown(KeyCode.F5))
            {
                _nowI = 0;
                _RenZkeyList.Clear();
                _RenZkeyList.Add("WDaotong");
                _RenZkeyList.Add("WHongreny");
                _RenZkeyList.Add("WHongrenx");
                _RenZkeyList.Add("WYurenh");
                _RenZkeyList.Add("WLuorenj");
                _RenZkeyList.Add("WRenchuz");
                _RenZkeyList.Add("WLeimeng");
                _RenZkeyList.Add("WMkebs");
                _RenZkeyList.Add("WHdh");
                _RenZkeyList.Add("WTlz");
                _RenZkeyList.Add("WHuitu");
                _RenZkeyList.Add("WXiaohunh");
                _RenZkeyList.Add("WXibao");
                _RenZkeyList.Add("GHuatieg");
                _RenZkeyList.Add("GNaodel");
                _RenZkeyList.Add("GHanxiaoy");
                _RenZkeyList.Add("GBoduoy");
                _RenZkeyList.Add("GQianzil");
                _RenZkeyList.Add("CZhonglinge");
                _RenZkeyList.Add("CBaizhangl");
                _RenZkeyList.Add("CXiajingj");
                _RenZkeyList.Add("CHuoyus");
                _RenZkeyList.Add("CMujunz");
                _RenZkeyList.Add("YLinwug");
                _RenZkeyList.Add("YZhangsongx");
                _RenZkeyList.Add("YQiuchuj");
                _RenZkeyList.Add("YKongkonge");
                _RenZkeyList.Add("YDuanzhengc");
                _RenZkeyList.Add("PYuezhenj");
                _RenZkeyList.Add("PDuanzhengm");
                _RenZkeyList.Add("PHongjiuz");
                _RenZkeyList.Add("PYoushaoz");
                _RenZkeyList.Add("PRenwox");
                _RenZkeyList.Add("OShiyouw");
                _RenZkeyList.Add("OXuanhant");
                _RenZkeyList.Add("OGuoer");
                _RenZkeyList.Add("OYuanxuy");
                _RenZkeyList.Add("OHuangling");
                _RenZkeyList.Add("RYuenv");
                _RenZkeyList.Add("RFengsuix");
                _RenZkeyList.Add("RDamo");
                _RenZkeyList.Add("RDuansip");
                _RenZkeyList.Add("RXiaoyaoz");

            }
            // Each F9 press shows at most one key; with 43 keys, the 44th press and later only log
            // the completion message.
            if (Input.GetKeyDown(KeyCode.F9))
            {
                if (_nowI < _RenZkeyList.Count)
                {
                    ShowRenD(_RenZkeyList[_nowI]);
                    _nowI++;
                }
                else
                {
                    Debug.Log("展示完毕了！");
                }
            }
        }

        /// <summary>
        /// Logs one character key twice, first as a player disciple and then as an NPC, then
        /// appends the NPC summary to disk; nothing is returned.
        /// </summary>
        void ShowRenD(string CoZkey)
        {
            #region 显示武器              

            // The player disciple and the NPC below are built from the same key, so the two log
            // blocks can be compared stat by stat.
            RenD TempRenD = RenFun.GO.SCPlayerDiziFromS(string.Empty, true, CoZkey);
            // Reused for both skill listings and reset before each loop, so the NPC listing never
            // includes the player's skills.
            string SkillNameListS = string.Empty;
            Debug.Log("------玩家新招弟子--------");
            Debug.Log(TempRenD.Name + " " + TempRenD.Pinzhi + " " + TempRenD.XishuType + " " + TempRenD.Tianfu.Name + " 资质 " +
                TempRenD.ZiZhi + " 等级 " + TempRenD.Level + " 容量 " + TempRenD.SkillLimit + " 战力 " + TempRenD.Zhanli);
            Debug.Log(
                " 血量 " + TempRenD.MaxHP + " 内力 " + TempRenD.MaxMana +
                " 拳掌 " + TempRenD.XishuQuanzhang +
                " 指腿 " + TempRenD.XishuZhitui +
                " 剑 " + TempRenD.XishuJian +
                " 兵器 " + TempRenD.XishuBingqi +                
                " 暗毒 " + TempRenD.XishuAndu);
            Debug.Log("武功个数： " + TempRenD.SkillList.Count);
            SkillNameListS = string.Empty;
            // Each skill adds its name, a space and its level with nothing after the level, so
            // skills A at 3 and B at 5 print as "A 3B 5".
            foreach (SkillD item in TempRenD.SkillList)
            {
                SkillNameListS += item.Name + " ";
                SkillNameListS += item.Level;
            }            

            Debug.Log(SkillNameListS);

            // Every equipped slot is dereferenced for Name and Level, so a null slot on either
            // character throws here.
            Debug.Log(" 装备内功 " + TempRenD.ZBNeigong.Name +
                        " " + TempRenD.ZBNeigong.Level +
                        " " + TempRenD.ZBNeigong.Qixuebi);
            Debug.Log(" 装备轻功 " + TempRenD.ZBQinggong.Name + " " +
                TempRenD.ZBQinggong.Level);
            Debug.Log(" 装备武器功夫 " + TempRenD.ZBWuqi.Name + " " +
                TempRenD.ZBWuqi.Level);
            Debug.Log(" 装备空手功夫 " + TempRenD.ZBKongshou.Name + " " +
                TempRenD.ZBKongshou.Level);
            Debug.Log(" 装备特技 " + TempRenD.ZBTeji.Name + " " +
                TempRenD.ZBTeji.Level);
            Debug.Log(" 武器 " + TempRenD.ZBWeapon.Name + " " +
                TempRenD.ZBWeapon.Level);
            Debug.Log(" 衣服 " + TempRenD.ZBArmor.Name + " " +
                TempRenD.ZBArmor.Level);
            
            Debug.Log(" 速度 " + TempRenD.Sudu +
                " 命中 " + TempRenD.Mingzhong +
                " 闪避 " + TempRenD.Shanbi +
                " 暴击 " + TempRenD.Baoji +
                " 御暴 " + TempRenD.Yubao +
                " 招架 " + TempRenD.Zhaojia +
                " 免伤 " + TempRenD.Mianshang
                );

            Debug.Log(" 护体几率 " + TempRenD.HutiJilv +
                " 效果 " + TempRenD.HutiXiaoguo +
                " 加力几率 " + TempRenD.JialiJilv +
                " 效果" + TempRenD.JialiXiaoguo);                        


            Debug.Log("------NPC--------");

            // TempRenD is reused for the NPC, so everything from here on, including the file line,
            // describes the NPC rather than the player disciple.
            TempRenD = RenFun.GO.SCNPCRenD(CoZkey);
            SkillNameListS = string.Empty;
            Debug.Log(TempRenD.Name + " " + TempRenD.Pinzhi + " " + TempRenD.XishuType + " " + TempRenD.Tianfu.Name + " 资质 " +
                TempRenD.ZiZhi + " 等级 " + TempRenD.Level + " 容量 " + TempRenD.SkillLimit + " 战力 " + TempRenD.Zhanli);
            Debug.Log(
                " 血量 " + TempRenD.MaxHP + " 内力 " + TempRenD.MaxMana +
                " 拳掌 " + TempRenD.XishuQuanzhang +
                " 指腿 " + TempRenD.XishuZhitui +
                " 剑 " + TempRenD.XishuJian +
                " 兵器 " + TempRenD.XishuBingqi +                
                " 暗毒 " + TempRenD.XishuAndu);
            Debug.Log("武功个数： " + TempRenD.SkillList.Count);
            SkillNameListS = string.Empty;
            foreach (SkillD item in TempRenD.SkillList)
            {
                SkillNameListS += item.Name + " ";
                SkillNameListS += item.Level;
            }

            Debug.Log(SkillNameListS);

            Debug.Log(" 装备内功 " + TempRenD.ZBNeigong.Name +
                        " " + TempRenD.ZBNeigong.Level +
                        " " + TempRenD.ZBNeigong.Qixuebi);
            Debug.Log(" 装备轻功 " + TempRenD.ZBQinggong.Name + " " +
                TempRenD.ZBQinggong.Level);
            Debug.Log(" 装备武器功夫 " + TempRenD.ZBWuqi.Name + " " +
                TempRenD.ZBWuqi.Level);
            Debug.Log(" 装备空手功夫 " + TempRenD.ZBKongshou.Name + " " +
                TempRenD.ZBKongshou.Level);
            Debug.Log(" 装备特技 " + TempRenD.ZBTeji.Name + " " +
                TempRenD.ZBTeji.Level);
            Debug.Log(" 武器 " + TempRenD.ZBWeapon.Name + " " +
                TempRenD.ZBWeapon.Level);
            Debug.Log(" 衣服 " + TempRenD.ZBArmor.Name + " " +
                TempRenD.ZBArmor.Level);           

            Debug.Log(" 速度 " + TempRenD.Sudu +
                " 命中 " + TempRenD.Mingzhong +
                " 闪避 " + TempRenD.Shanbi +
                " 暴击 " + TempRenD.Baoji +
                " 御暴 " + TempRenD.Yubao +
                " 招架 " + TempRenD.Zhaojia +
                " 免伤 " + TempRenD.Mianshang
                );

            Debug.Log(" 护体几率 " + TempRenD.HutiJilv +
                " 效果 " + TempRenD.HutiXiaoguo +
                " 加力几率 " + TempRenD.JialiJilv +
                " 效果" + TempRenD.JialiXiaoguo);            

            Debug.Log("--------------");

            Debug.Log("===========================");
            Debug.Log("===========================");
            Debug.Log("===========================");



            string TempS1;
            // One record per call with name, MaxHP, MaxMana, Zhanli, Sudu, Mingzhong, Shanbi and
            // Zhaojia, ended by CRLF so the file holds one record per line.
            TempS1 = TempRenD.Name + " 血量 " + TempRenD.MaxHP + " 内力 " + TempRenD.MaxMana + " 战力 " + TempRenD.Zhanli +
                 " 速度 " + TempRenD.Sudu +
                " 命中 " + TempRenD.Mingzhong +
                " 闪避 " + TempRenD.Shanbi +
                " 招架 " + TempRenD.Zhaojia + "\r\n";

            // File.AppendAllText creates Jilu.txt when absent and otherwise appends, so records
            // from every F9 press and earlier runs accumulate; a write failure throws out of
            // Update.
            File.AppendAllText(Application.streamingAssetsPath + "/Jilu.txt", TempS1);
            #endregion
        }
    }
}
