/*
 * Drives one fighter in battle. ZInit binds its RenD data, fills HP and mana to their maximums and
 * sets up the health bar. Dongzuo plays attack animations, IsBiSpell says when a special move is
 * due, AddHP and AddMana apply changes, and BuffsTick advances buffs. An HP change updates the
 * data at once but animates the bar, and a death is reported to FightScene only after that
 * animation ends, with IsShaoxueIng set while it runs. Putong and Spell pass through to FightScene
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SnazzlebotTools.ENPCHealthBars;

namespace EvlaVia
{
    public class OnFightRen : MonoBehaviour
    {
        private SceneManagerFun SMF;
        private Animator _Animator;
        ENPCHealthBar _HPBar;

        [HideInInspector]
        public RenD MeRenD;
        private int _maxCount;
        private int _nowCount;
        [HideInInspector]
        public int MeWeiZiI;

        [HideInInspector]
        public List<BuffD> MeBuffList = new List<BuffD>();
        [HideInInspector]
        public bool IsJustJuezhao;

        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            _Animator = this.GetComponent<Animator>();
            _HPBar = this.GetComponent<ENPCHealthBar>();
        }
        public void ZInit(RenD CoD,int CoI)
        {
            MeRenD = CoD;
            MeWeiZiI = CoI;
            _HPBar.MaxValue = CoD.MaxHP;
            CoD.HP = CoD.MaxHP;
            _HPBar.Value = CoD.HP;
            _HPBar.FaceCamera = SMF.FightScene.FightCamera;

            CoD.Mana = CoD.MaxMana;

            _HPBar.Height = 12f;
            _HPBar.Width = 100f;
            _HPBar.BarColor = new Color(1f, 0f, 0f, 0.6f);


            // YPosition is shifted relative to its current value. After one call the net offset is
            // -0.35 for most fighters and +0.04 for Zhitui fighters.
            _HPBar.YPosition -= 0.35f;
            if (CoD.XishuType == EnumXishuType.Zhitui)
            {
                _HPBar.YPosition += 0.39f;
            }

            // Sets how many IsBiSpell calls make up one cycle: every fourth call for White to
            // Yellow, every third for Purple to Red.
            switch (CoD.Pinzhi)
            {
                case EnumPinzhi.White:
                case EnumPinzhi.Green:
                case EnumPinzhi.Cyan:
                case EnumPinzhi.Yellow:
                    _maxCount = 4;
                    break;
                case EnumPinzhi.Purple:
                case EnumPinzhi.Orange:
                case EnumPinzhi.Red:
                    _maxCount = 3;
                    break;
            }
        }
        public void ShowRen()
        {
            transform.Find("HealthBar").gameObject.SetActive(false);
            _Animator.SetBool("IsFight", false);
        }
        /// <summary>
        /// Counts calls and returns true on each _maxCount-th call, then starts over. With
        /// _maxCount 3 the results run false, false, true, false, false, true.
        /// </summary>
        public bool IsBiSpell()
        {
            _nowCount++;
            if (_nowCount >= _maxCount)
            {
                _nowCount = 0;
                return true;
            }
            else
            {
                return false;
            }
        }
        public void Dongzuo(EnumDongzuo CoDongzuo)
        {
            // Speed is applied on every action, so a change to FightSudu takes effect at the next
            // action.
            _Animator.speed = LinS.FightSudu;
            switch (CoDongzuo)
            {
                case EnumDongzuo.Putong:
                    _Animator.SetTrigger("Putong");
                    break;
                case EnumDongzuo.Spell:
                    _Animator.SetTrigger("Spell");
                    break;
            }
        }
        public void Putong()
        {
            SMF.FightScene.JieshouPutongCB();
        }
        public void Spell()
        {
            SMF.FightScene.JieshouSpellCB();
        }

        #region HP和内力操作
        public void AddHP(int CoI)
        {
            // The new value is clamped to 0..MaxHP. For example, HP 30 taking -50 ends at 0, and
            // HP 90 of MaxHP 100 healing 20 ends at 100.
            int newHP = MeRenD.HP + CoI;
            if (newHP > MeRenD.MaxHP)
            {
                newHP = MeRenD.MaxHP;
            }
            if (newHP < 0)
            {
                newHP = 0;
            }
            MeRenD.HP = newHP;
            _HPBar.Height = 18;
            _HPBar.BarColor = new Color(1f, 0f, 0f, 1f);
            SMF.FightScene.IsShaoxueIng = true;
            // The bar tweens from its shown value to newHP over 0.7 / FightSudu seconds (0.35 s at
            // speed 2), drawn taller and fully opaque in the meantime. OnComplete restores its
            // normal look, reports a death if HP is 0 or less at that moment, and clears
            // IsShaoxueIng.
            DOTween.To(() => { return _HPBar.Value; }, x => { _HPBar.Value = x;}, newHP, 0.7f * (1f / LinS.FightSudu)).OnComplete(() =>
            {
                _HPBar.Height = 12f;
                _HPBar.BarColor = new Color(1f, 0f, 0f, 0.6f);
                if (MeRenD.HP <= 0)
                {
                    SMF.FightScene.JieshouRenDeath(MeRenD);
                }
                SMF.FightScene.IsShaoxueIng = false;
            });
        }
        public void AddMana(int CoI)
        {
            int newMP = MeRenD.Mana + CoI;
            if (newMP > MeRenD.MaxMana)
            {
                newMP = MeRenD.MaxMana;
            }
            if (newMP < 0)
            {
                newMP = 0;
            }
            MeRenD.Mana = newMP;
        }
        #endregion

        #region buff操作
        public void MeAddBuff(BuffD CoD)
        {
            MeBuffList.Add(CoD);
        }
        public void BuffsTick()
        {
            _HPBar.Height = 12;
            _HPBar.BarColor = new Color(1, 0, 0, 0.6f);

            // Walks backwards so that RemoveAt does not shift an unvisited buff into the current
            // index.
            for (int i = MeBuffList.Count - 1; i >= 0; i--)
            {
                MeBuffList[i].Tick();
                if (MeBuffList[i].IsFinished)
                {
                    Debug.Log(MeBuffList[i].Buff + "下了");
                    MeBuffList.RemoveAt(i);
                }
            }
        }
        #endregion
    }
}
