// N15, X3, N19, N12, N13, N11: the engine-level systems that have a rule of their own, in the game's classes
// as the start and the scenes call them: sound volumes, the graphics quality chosen for the device, values kept encoded,
// the weapon a hero holds, textures that change over time, the image effect over the city under a menu.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class SystemsTests : IDisposable
    {
        string m_run = Path.Combine(Path.GetTempPath(), "tests-systems-" + Guid.NewGuid().ToString("N"));

        // N15: a sound effect is quieter the further it is from the camera (full at the camera, a tenth at 27 units
        // and beyond), and none plays while effects are switched off in the settings.
        [Fact]
        public void N15_SoundEffectVolumeByDistance()
        {
            EngineHost.RunFolder = m_run;
            EngineHost.AssetsFolder = Path.Combine(Host.Player.RepoFolder(), "Assets");
            GameObject camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            camera.tag = "MainCamera";
            GlobalFunction.InitSoundManager();
            SoundManager sound = GlobalFunction.GetSoundManager();
            sound.EnableSFX = true;
            Assert.Equal(1f, sound.PlaySoundEffect("SoundWin", new Vector3(0, 5, 0)).volume, 3);
            Assert.Equal(0.5f, sound.PlaySoundEffect("SoundLost", new Vector3(9, 0, 12)).volume, 3);
            Assert.Equal(0.1f, sound.PlaySoundEffect("SoundWin", new Vector3(40, 0, 0)).volume, 3);
            sound.EnableSFX = false;
            Assert.Null(sound.PlaySoundEffect("SoundWin", Vector3.zero));
            sound.EnableSFX = true;
        }

        // X3: a device of 1.5 GB or more gets the high quality (30 frames a second, the city's people kept) and, as
        // every quality does, the effects marked to be cut go off.
        [Fact]
        public void X3_QualityChosenByDevice()
        {
            Assert.True(SystemInfo.systemMemorySize >= 1500);
            GameQualityManager.checkQuality();
            Assert.Equal(30, Application.targetFrameRate);
            Assert.True(NPCSpawner.cacheNPC);
            GameObject effect = new GameObject("effect");
            effect.AddComponent<EffectQuality>();
            Assert.False(effect.activeSelf);
        }

        // N19: an encoded int and bytes through the game's AES give back what went in, and differ from it in memory.
        [Fact]
        public void N19_EncodedValuesRoundTrip()
        {
            EncodeIntValue gold = new EncodeIntValue(12345);
            Assert.Equal(12345, gold.IntValue);
            for (int i = 0; i < 20; i++)
            {
                gold.IntValue = -7 * i;
                Assert.Equal(-7 * i, gold.IntValue);
            }
            byte[] raw = System.Text.Encoding.UTF8.GetBytes("order-0001");
            byte[] encrypted = Utility.EncryptBytes(raw);
            Assert.False(encrypted.Take(raw.Length).SequenceEqual(raw));
            Assert.Equal(raw, Utility.DecryptBytes(encrypted));
        }

        // N11: a menu opened over the city (the bag) turns the city camera's menu blur on (PP_MenuOpenBlur), whose picture
        // pauses the city (MainCityScene.PauseAnimations): the townsfolk stand still, the hero is frozen and a tap on the
        // ground walks him nowhere, over two seconds; closing the menu turns the blur off and the city goes on: the same
        // tap walks the hero.
        [Fact]
        public void N11_MenuBlursTheCity()
        {
            string output = HostRun.Job("N11");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("Main Camera [Camera] [AudioListener] [PP_MenuOpenBlur] ", dumps[1]);
            Assert.Contains("[PP_MenuOpenBlur on]", dumps[2]);
            Assert.Contains("Main Camera [Camera] [AudioListener] [PP_MenuOpenBlur] ", dumps[7]);
            // Paused once, from the bag's opening to its closing, and resumed after.
            int open = output.IndexOf("> tap UIMainCity/MenuItem 1");
            int close = output.IndexOf("> tap UI Root PanelManager (3D)(Clone)/m_Camera/Bag(Clone)/m_CloseBtn");
            Assert.InRange(output.IndexOf("pause npc"), open, close);
            Assert.Equal(output.IndexOf("pause npc"), output.LastIndexOf("pause npc"));
            Assert.True(output.IndexOf("resume npc") > close);
            // Under the menu the hero stands where he stood and a townsman where he stood, before and after the tap.
            Assert.Contains("Actor103(Clone) [Actor] [BoxCollider] [NavMeshAgent] @(0, 0, 0)", dumps[3]);
            Assert.Contains("Actor103(Clone) [Actor] [BoxCollider] [NavMeshAgent] @(0, 0, 0)", dumps[5]);
            Assert.Contains("loadouter(Clone) [NpcNormal] [CapsuleCollider] [NavMeshAgent] @(-5, 0, -5)", dumps[4]);
            Assert.Contains("loadouter(Clone) [NpcNormal] [CapsuleCollider] [NavMeshAgent] @(-5, 0, -5)", dumps[6]);
            // Closed, the tap walks him towards where the finger's ray meets the ground, (3.13, 0, -2.5) within his stop.
            Assert.Matches(@"Actor103\(Clone\) \[Actor\].* @\([23]\.\d+, -?0, -2\.\d+\)", dumps[8]);
            Assert.DoesNotContain("Exception", output);
        }

        // N12: a model's weapon is replaced by its hero's own (the hero's default here: the staff of Weapon3), placed
        // under the hand bone that held the model's, and the model's goes.
        [Fact]
        public void N12_HeroHoldsItsWeaponInItsHand()
        {
            string output = HostRun.Job("N12");
            Assert.DoesNotContain("Exception", output);
            Assert.Matches(@"\n\s+Bip01 R Hand\n\s+Weapon3 \[MeshRenderer\] \[WeaponParticalScale\]\n", output);
            Assert.DoesNotContain("Weapon [MeshRenderer]", output);
        }

        // N13: a texture flows at its speed (UVAnimation: offset per second), and the light maps set to turn to day
        // (ToDay) blend from night to day over their time (DayNight_LightMap: a second here), ending on the day's.
        [Fact]
        public void N13_TextureEffectsOverTime()
        {
            GameObject water = new GameObject("water");
            water.AddComponent<MeshRenderer>();
            water.AddComponent<UVAnimation>().OffsetPerSec = new Vector2(0.5f, 0f);
            Texture2D day = new Texture2D(1, 1);
            day.SetPixel(0, 0, Color.white);
            Texture2D night = new Texture2D(1, 1);
            night.SetPixel(0, 0, Color.black);
            GameObject city = new GameObject("city");
            city.SetActive(false);
            DayNight_LightMap lightMaps = city.AddComponent<DayNight_LightMap>();
            lightMaps.ToDay = true;
            lightMaps.LightMapList_Day.Add(day);
            lightMaps.LightMapList_Night.Add(night);
            city.SetActive(true);
            float start = Time.time;
            Assert.True(Frames.Until(EngineHost.Frame, () => Time.time - start > 0.5f, 5));
            Assert.Equal(0.5f * (Time.time - start), water.GetComponent<MeshRenderer>().material.mainTextureOffset.x, 0.001f);
            float dusk = LightmapSettings.lightmaps[0].lightmapFar.GetPixel(0, 0).r;
            Assert.InRange(dusk, 0.1f, 0.9f);
            Assert.True(Frames.Until(EngineHost.Frame, () => Time.time - start > 1.5f, 5));
            Assert.Equal(1f, LightmapSettings.lightmaps[0].lightmapFar.GetPixel(0, 0).r, 3);
        }

        public void Dispose()
        {
            Frames.ClearEngine();
            Frames.Delete(m_run);
        }
    }
}
