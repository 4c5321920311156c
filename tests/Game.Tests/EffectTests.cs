// J55 UI effects and J57 debug toggles / FPS label, run through the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using EvlaVia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EffectTests
    {
        /// <summary>An effect on an object that starts inactive (with an Image and a Text), then is enabled.</summary>
        static T Enable<T>() where T : MonoBehaviour
        {
            // The object is named after the effect type, which lets GameObject.Find locate it
            // later, as the OnHuaFTX check does.
            GameObject go = new GameObject(typeof(T).Name);
            // The object stays inactive while components are added, so every component is in place
            // when the effect is activated.
            go.SetActive(false);
            go.AddComponent<Image>();
            go.AddComponent<Text>();
            T fx = go.AddComponent<T>();
            go.SetActive(true);
            return fx;
        }

        /// <summary>
        /// Runs frames for the given simulated seconds; per reader, the lowest and highest value seen
        /// and how often it snapped back (moved more than 0.05 in one frame).
        /// </summary>
        static (float min, float max, int snaps)[] Track(float seconds, params Func<float>[] readers)
        {
            var r = new (float min, float max, int snaps)[readers.Length];
            var last = new float[readers.Length];
            for (int i = 0; i < readers.Length; i++)
            {
                // The first sample is taken before any frame runs, so the starting value counts
                // toward the range.
                last[i] = readers[i]();
                r[i] = (last[i], last[i], 0);
            }
            // For example, 1.9 seconds gives 57 frames.
            for (int f = 0; f < Math.Round(seconds * 30); f++)
            {
                StandIn.Frame();
                for (int i = 0; i < readers.Length; i++)
                {
                    float v = readers[i]();
                    // A smooth tween moves far less than 0.05 per frame, for example a 0.4 fade
                    // over 36 frames is about 0.011, so a larger jump marks a loop restart.
                    r[i] = (Math.Min(r[i].min, v), Math.Max(r[i].max, v), r[i].snaps + (Math.Abs(v - last[i]) > 0.05f ? 1 : 0));
                    last[i] = v;
                }
            }
            return r;
        }

        [Fact]
        public void J55_TweenEffectsReachTheirEndValueOnceEnabled()
        {
            StandIn.Reset();
            Image blink = Enable<ImageAlphaShan>().GetComponent<Image>();
            Transform shrink = Enable<ImageScaleShan>().transform;
            ImageAlphaScaleDaShan pulse = Enable<ImageAlphaScaleDaShan>();
            Transform finger = Enable<Shouzhidian>().transform;
            Transform window = Enable<WindowXiaodaEnter>().transform;

            // 1.9 s: fade to 0.6 in 1.2 s, shrink to 0.85 in 0.9 s, grow to 1.5 and fade to 0.15 in
            // 1.8 s, shrink to 0.8 in 0.7 s, each snapping back and looping; the window grows from
            // 0.7 to 1 in 0.5 s and stays.
            var r = Track(1.9f, () => blink.color.a, () => shrink.localScale.x, () => pulse.transform.localScale.x,
                () => pulse.GetComponent<Image>().color.a, () => finger.localScale.x, () => window.localScale.x);
            // In 1.9 s a 1.2 s cycle restarts once, while the 0.9 s and 0.7 s cycles restart
            // twice, at 0.9 and 1.8 and at 0.7 and 1.4.
            Assert.Equal((0.6f, 1f, 1), (R(r[0].min), r[0].max, r[0].snaps));
            Assert.Equal((0.85f, 1f, 2), (R(r[1].min), r[1].max, r[1].snaps));
            // The pulse's scale minimum is its unrounded starting value of 1.
            Assert.Equal((1f, 1.5f, 1), (r[2].min, R(r[2].max), r[2].snaps));
            Assert.Equal((0.15f, 1f, 1), (R(r[3].min), r[3].max, r[3].snaps));
            Assert.Equal((0.8f, 1f, 2), (R(r[4].min), r[4].max, r[4].snaps));
            Assert.Equal((0.7f, 1f, 0), (R(r[5].min), r[5].max, r[5].snaps));
            Assert.Equal(1f, window.localScale.x);
        }

        /// <summary>
        /// Rounding to two places lets float tween ends be compared exactly.
        /// </summary>
        static float R(float v) => (float)Math.Round(v, 2);

        [Fact]
        public void J55_BlinkStopsAtTheEndOfTheCycleAfterDeactivation()
        {
            StandIn.Reset();
            ImageAlphaShan fx = Enable<ImageAlphaShan>();
            Image img = fx.GetComponent<Image>();
            StandIn.Frames(10);
            fx.gameObject.SetActive(false);
            // Forty frames is enough for the blink to finish its cycle after deactivation.
            StandIn.Frames(40);
            Assert.Equal(1f, img.color.a);
            // Over another 2.5 s the alpha never drops below 1, so the blink has stopped.
            Assert.Equal(1f, Track(2.5f, () => img.color.a)[0].min);

            // Opening the window again starts small.
            WindowXiaodaEnter w = Enable<WindowXiaodaEnter>();
            StandIn.Frames(20);
            w.gameObject.SetActive(false);
            // Deactivating resets the scale to 0.7 at once, so the next opening starts small.
            Assert.Equal(0.7f, w.transform.localScale.x, 3);
        }

        [Fact]
        public void J55_IntAddCountsUpInThreeStepsAndOnHuaRemovesItself()
        {
            StandIn.Reset();
            IntAddFTX add = Enable<IntAddFTX>();
            Text text = add.GetComponent<Text>();
            // The text stays empty until ZInit is called.
            Assert.Equal(string.Empty, text.text);
            add.ZInit(0, 10);
            var seen = new List<string> { text.text };
            Assert.True(StandIn.RunUntil(() =>
            {
                // Only changes of text are recorded, so the list shows each step once.
                if (seen[seen.Count - 1] != text.text) seen.Add(text.text);
                return text.text == "10";
            }, 30));
            // 10 / 3 drops the remainder: 3, 6, 9, then the exact end value.
            Assert.Equal(new[] { "3", "6", "9", "10" }, seen);
            // The count-up finishes after about 0.6 s of simulated time.
            Assert.InRange(Time.time, 0.59f, 0.64f);

            OnHuaFTX hua = Enable<OnHuaFTX>();
            StandIn.Frames(28);
            // The effect still exists after 28 frames but is gone within 3 more; this uses Unity's
            // overloaded == null for destroyed objects.
            Assert.True(hua != null);
            StandIn.Frames(3);
            Assert.True(hua == null);
            Assert.Null(GameObject.Find("OnHuaFTX"));
        }

        [Fact]
        public void J55_FightEffectClearsTheFightFlagAndGoesWhenItsParticlesStop()
        {
            StandIn.Reset();
            SceneManagerFun smf = StandIn.CreateSceneObject<SceneManagerFun>();
            GameObject prefab = new GameObject("Hit");
            // The prefab stays inactive while its components are added and registered, then is
            // activated so instantiated copies start active.
            prefab.SetActive(false);
            prefab.AddComponent<ParticleSystem>();
            prefab.AddComponent<OnFightFTX>();
            StandIn.RegisterPrefab("FTX/Fight/Hit", prefab);
            prefab.SetActive(true);

            GameObject fx = GameObject.Instantiate(Resources.Load<GameObject>("FTX/Fight/Hit"), smf.transform);
            // Instantiating the prefab under the scene manager raises the fight flag immediately.
            Assert.True(smf.FightScene.IsFangFTXIng);
            // Once the particles stop, the copy destroys itself and the flag clears.
            Assert.True(StandIn.RunUntil(() => fx == null, 30));
            Assert.False(smf.FightScene.IsFangFTXIng);
        }

        [Fact]
        public void J57_DebugTogglesShowAndHideTheirLists()
        {
            StandIn.Reset();
            cs1 dbg = StandIn.CreateSceneObject<cs1>();
            List<GameObject> Make(int n)
            {
                var list = new List<GameObject>();
                for (int i = 0; i < n; i++) list.Add(new GameObject("OB" + i));
                return list;
            }
            dbg.OBList = Make(2);
            dbg.CanvasList = Make(1);
            dbg.OList = Make(1);
            dbg.COBList = Make(3);

            // Btn1 toggles only OBList and leaves the canvas alone; a second press shows the list
            // again.
            dbg.Btn1();
            Assert.All(dbg.OBList, o => Assert.False(o.activeSelf));
            Assert.True(dbg.CanvasList[0].activeSelf);
            dbg.Btn1();
            Assert.All(dbg.OBList, o => Assert.True(o.activeSelf));
            dbg.Btn2();
            dbg.Btn3();
            // Only the combined effect of Btn2 and Btn3 is checked here.
            Assert.False(dbg.CanvasList[0].activeSelf);
            Assert.False(dbg.OList[0].activeSelf);

            bool[] Shown() => dbg.COBList.ConvertAll(o => o.activeSelf).ToArray();
            // Btn4 shows one COBList entry at a time and steps forward, so with three entries the
            // fourth press wraps back to the first.
            dbg.Btn4();
            Assert.Equal(new[] { true, false, false }, Shown());
            dbg.Btn4();
            Assert.Equal(new[] { false, true, false }, Shown());
            dbg.Btn4();
            dbg.Btn4();
            Assert.Equal(new[] { true, false, false }, Shown());
        }

        [Fact]
        public void J57_FrameRateManagerSetsSixtyAndLabelsTheRateEveryFifthOfASecond()
        {
            StandIn.Reset();
            StandIn.CreateSceneObject<FrameRateManager>();
            // Creating the manager sets the target rate to 60.
            Assert.Equal(60, Application.targetFrameRate);

            StandIn.Frame(1f / 30f);
            // N2 uses the current culture, so the expected text is formatted the same way.
            string at30 = string.Format("{0:N2}", 30f);
            Assert.Equal(new[] { at30 }, StandIn.GuiLabels);

            // The label follows the rate, but only when the 0.2 s wait is over.
            StandIn.Frame(1f / 60f);
            // After one short frame the label still shows 30, because the 0.2 s wait is not over.
            Assert.Equal(at30, StandIn.GuiLabels[0]);
            // At most 13 frames of 1/60 s, about 0.22 s, must pass before the label shows 60.
            Assert.True(StandIn.RunUntil(() => StandIn.GuiLabels[0] == string.Format("{0:N2}", 60f), 13, 1f / 60f));
        }
    }
}
