/*
 * Shows the detail panel for one SkillD. ZInit fills the common fields, then enables one of four
 * sub-panels according to skill type and fills it. Only the final fallback branch copies the
 * skill's JuezhaoList into _nowJuezhaoDList, which BtnShowJuezhao later indexes to open a move
 * popup through SMF. SMF is found by the object name "SceneManagerFun" in Awake, so that object
 * must be active in the scene when the panel wakes.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace EvlaVia
{
    public class OnShowSkill : MonoBehaviour
    {
        #region 数据部分

        private SceneManagerFun SMF;

        public Text CJSName; //背景名称颜色Text
        public Text CJSDesciption; //武功描述Text
        public Text CJSType; //武功类型
        public Text CJSLevel;//武功等级
        public Text CJSEXP; //武功经验
        public GameObject CJSNeigongOB; //内功
        public Text CJSNGHutijilv; //护体机率
        public Text CJSNGHutiXiaoguo; //护体效果
        public Text CJSNGJialijilv; //加力几率
        public Text CJSNGJialiXiaoguo; //加力效果
        public Text CJSNGManaBase; //内力值
        public Text CJSNGQixuebi; //气血比
        public GameObject CJSQinggongOB; //轻功
        public Text CJSQGSudu; //轻功速度
        public Text CJSQGShanbi; //轻功闪避
        public Text CJSQGBaoji; //轻功暴击
        public Text CJSQGMingzhong; //轻功命中
        public GameObject CJSWaigongOB; //外功
        public Text CJSWGNeedXSName; //外功依赖系数名称
        public Text CJSWGNeedXS; //外功依赖系数
        public Text CJSWGWeili;//外功威力
        public Text CJSWGMingzhong;//外功命中
        public GameObject CJSTejiOB; //特技描述
        public Text CJSTJName;//特技名称
        public Text CJSTJDes;//特技描述

        public List<Text> CJSWGFujiaList; //外功附加
        public List<Text> CJSWGFujiaNumList; //外功附加数

        public List<GameObject> CJSJuezhaoOBList; //绝招OB列表

        public GameObject CJSCanwuOB; //武功参悟OB

        /// <summary>
        /// Holds the moves of the skill last passed to ZInit, in the same order as
        /// CJSJuezhaoOBList, so button slot i maps to entry i.
        /// </summary>
        List<JuezhaoD> _nowJuezhaoDList = new List<JuezhaoD>(); //当前的绝招列表
        #endregion

        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        #region 方法部分
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="CoD"></param>
        public void ZInit (SkillD CoD,bool CoIsCangjing)
        {
            // Clearing first keeps the previous skill's moves from staying reachable when the new
            // skill takes a branch that adds none.
            _nowJuezhaoDList.Clear();
            CJSName.text = CoD.Name;
            CJSName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);

            CJSDesciption.text = CoD.Description;
            CJSType.text = ZFun.GO.GetSkillTypeName(CoD.Type);
            CJSLevel.text = ZFun.GO.NumberToChinese(CoD.Level) + "层";
            CJSEXP.text = CoD.EXP.ToString();

            // Neigong, Qinggong and Teji each have their own branch; every other EnumSkillType
            // value, including the five named in the switch below, goes to the last branch.
            if (CoD.Type == EnumSkillType.Neigong)
            {
                CJSNeigongOB.SetActive(true);
                CJSQinggongOB.SetActive(false);
                CJSWaigongOB.SetActive(false);
                CJSTejiOB.SetActive(false);

                // The rates are multiplied by 100 for display, so a stored 0.5 shows as "50%".
                CJSNGHutijilv.text = (CoD.HutiJilv * 100) + "%";
                CJSNGHutiXiaoguo.text = (CoD.HutiXiaoguo * 100) + "%";
                CJSNGJialijilv.text = (CoD.JialiJilv * 100) + "%";
                CJSNGJialiXiaoguo.text = (CoD.JialiXiaoguo * 100) + "%";
                // The displayed mana grows with Level: ManaBase 100 at Level 3 shows 300, and the
                // next line multiplies that by Qixuebi, so a Qixuebi of 2 shows 600.
                CJSNGManaBase.text = (CoD.ManaBase * CoD.Level) + "";
                CJSNGQixuebi.text = (CoD.ManaBase * CoD.Level * CoD.Qixuebi) + "";
            }
            else if (CoD.Type == EnumSkillType.Qinggong)
            {
                CJSNeigongOB.SetActive(false);
                CJSQinggongOB.SetActive(true);
                CJSWaigongOB.SetActive(false);
                CJSTejiOB.SetActive(false);

                // Each value is multiplied by Level for display, for example Sudu 5 at Level 4
                // shows 20.
                CJSQGSudu.text = (CoD.Sudu * CoD.Level) + "";
                CJSQGShanbi.text = (CoD.Shanbi * CoD.Level) + "";
                CJSQGBaoji.text = (CoD.Baoji * CoD.Level) + "";
                CJSQGMingzhong.text = (CoD.QGMingzhong * CoD.Level) + "";
            }
            else if (CoD.Type == EnumSkillType.Teji)
            {
                //特技
                CJSNeigongOB.SetActive(false);
                CJSQinggongOB.SetActive(false);
                CJSWaigongOB.SetActive(false);
                CJSTejiOB.SetActive(true);

                //名称 描述
                CJSTJName.text = ZFun.GO.GetTejiName(CoD.ZKey);
                CJSTJDes.text = ZFun.GO.GetTejiMiaoshu(CoD.ZKey);
            }
            else
            {
                CJSNeigongOB.SetActive(false);
                CJSQinggongOB.SetActive(false);
                CJSWaigongOB.SetActive(true);
                CJSTejiOB.SetActive(false);

                //处理 名称
                switch (CoD.Type)
                {
                    case EnumSkillType.Andu:
                        CJSWGNeedXSName.text = "需求暗毒：";
                        break;
                    case EnumSkillType.Bingqi:
                        CJSWGNeedXSName.text = "需求兵器：";
                        break;
                    case EnumSkillType.Jian:
                        CJSWGNeedXSName.text = "需求御剑：";
                        break;
                    case EnumSkillType.Zhitui:
                        CJSWGNeedXSName.text = "需求指腿：";
                        break;
                    case EnumSkillType.Quanzhang:
                        CJSWGNeedXSName.text = "需求拳掌：";
                        break;
                }

                //其它
                CJSWGNeedXS.text = CoD.NeedXishu.ToString();
                CJSWGWeili.text = CoD.Weili.ToString();
                // WGMingzhong is shown as stored with a percent sign, unlike the Neigong rates,
                // which are multiplied by 100 first.
                CJSWGMingzhong.text = CoD.WGMingzhong + "%";

                int NowIndex = 0;
                foreach (Text NowText in CJSWGFujiaList)
                {
                    NowText.gameObject.SetActive(false);
                }
                // Keys fill the slots in enumeration order; more keys than elements in
                // CJSWGFujiaList or CJSWGFujiaNumList makes the indexer throw.
                foreach (EnumFujiaSX NowKey in CoD.FujiaSXDIC.Keys)
                {
                    CJSWGFujiaList[NowIndex].gameObject.SetActive(true);
                    CJSWGFujiaList[NowIndex].text = ZFun.GO.GetFujiaSXName(NowKey); //附加属性类型名称
                    CJSWGFujiaNumList[NowIndex].text = CoD.FujiaSXDIC[NowKey].ToString(); //附加属性取值
                    NowIndex += 1;
                }

                //绝招处理
                foreach (GameObject NowOB in CJSJuezhaoOBList)
                {
                    NowOB.SetActive(false);
                }
                // Move i goes into slot i; the label is the first Text found on the slot or among
                // its children, and more moves than slots makes the indexer throw.
                for (int i = 0; i <CoD.JuezhaoList.Count; i++)
                {
                    CJSJuezhaoOBList[i].SetActive(true);
                    CJSJuezhaoOBList[i].GetComponentInChildren<Text>().text = CoD.JuezhaoList[i].Name;
                    _nowJuezhaoDList.Add(CoD.JuezhaoList[i]);
                }
            }
            

            // CJSCanwuOB is shown only when CoIsCangjing is true.
            if (CoIsCangjing)
            {
                CJSCanwuOB.SetActive(true);
            }
            else
            {
                CJSCanwuOB.SetActive(false);
            }
        }

        public void BtnShowJuezhao(int CoI)
        {
            AudioController.Play("Button1");
            // Ignores button indices past the current number of special moves, for example a slot
            // left over from an inner or light-foot skill, for which the list is left empty.
            if (CoI >= _nowJuezhaoDList.Count)
            {
                return;
            }
            // The popup receives the stored JuezhaoD, so it always shows a move of the skill last
            // passed to ZInit.
            SMF.ShowJuezhao(_nowJuezhaoDList[CoI]);
        }

        
        /// <summary>
        /// 关闭技能界面
        /// </summary>
        public void BtnCloseShowSkill()
        {
            AudioController.Play("Button1");
            this.gameObject.SetActive(false);
        }

       #endregion
    }
}
