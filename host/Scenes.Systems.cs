// The start (no Unity counterpart): the engine-level systems' part of the missing scene and prefab files (Scenes.cs
// says what a line means): the weapon a model's art holds in its hand and the weapons' art that takes its place; in the
// main city, its camera's menu blur, the final camera that the scene's cameras draw into, the scripts of its art
// (combined meshes, flowing water, light maps) and the book map camera's part of the screen.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static List<string> s_Weapons;

        static partial void BuildSystems(string scene)
        {
            if (scene != "MainCity" && scene != "DJC_day")
            {
                return;
            }
            // The blur of the city's picture under a menu, off until a menu turns it on (the city reads it every frame).
            Make(null, "Main Camera: PP_MenuOpenBlur");
            Path(null, "Main Camera", false).GetComponent<PP_MenuOpenBlur>().enabled = false;
            // The city's final camera: the scene's camera (and each camera of a dialogue or a loading screen) draws into
            // its texture, which it shows cut to 16:9 (RenderTo169Center's aspect). It draws no layer itself; its depth,
            // after the city's camera, and its clipping material are guessed.
            Make(null, "RenderToTexture Camera: Camera, RenderToTexture");
            Set("RenderToTexture Camera", "finalCam", "RenderToTexture Camera");
            RenderToTexture final = Path(null, "RenderToTexture Camera", false).GetComponent<RenderToTexture>();
            final.finalCam.cullingMask = 0;
            final.finalCam.depth = 1f;
            final.allNormalCams.Add(Path(null, "Main Camera", false).GetComponent<Camera>());
            final.clipMat = Resources.Load<Material>("Materials/ClipTo169");
            final.clippedAspect = new Vector2(16f, 9f);
            // The city's art and its scripts (which art carries which, and the water's speed, are guessed; the art is
            // missing): the houses, one material, combined into one mesh when the city starts; the gate's banner, whose
            // cloth is joined into its own mesh; the fountain's water, its texture flowing; the city's light maps,
            // set to turn to day (ToDay), blended from night to day.
            Make(null, "MaincityElements/MainCity/Houses: CombineChildren", "MaincityElements/MainCity/Houses/House0: MeshFilter, MeshRenderer",
                "MaincityElements/MainCity/Houses/House1: MeshFilter, MeshRenderer", "MaincityElements/MainCity/Banner: MeshFilter, CombineMeshes",
                "MaincityElements/MainCity/Banner/Cloth: MeshFilter", "MaincityElements/MainCity/Water: MeshRenderer, UVAnimation",
                "MaincityElements/MainCity: DayNight_LightMap");
            foreach (string house in new string[] { "House0", "House1" })
            {
                GameObject go = Path(null, "MaincityElements/MainCity/Houses/" + house, false);
                go.GetComponent<MeshFilter>().sharedMesh = Resources.Load<Mesh>("Models/" + house);
                go.GetComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/House");
            }
            Path(null, "MaincityElements/MainCity/Banner/Cloth", false).GetComponent<MeshFilter>().sharedMesh = Resources.Load<Mesh>("Models/Cloth");
            Path(null, "MaincityElements/MainCity/Water", false).GetComponent<UVAnimation>().OffsetPerSec = new Vector2(0.1f, 0f);
            DayNight_LightMap lightMaps = Path(null, "MaincityElements/MainCity", false).GetComponent<DayNight_LightMap>();
            lightMaps.ToDay = true;
            lightMaps.LightMapList_Day.Add(Resources.Load<Texture2D>("LightMaps/Day"));
            lightMaps.LightMapList_Night.Add(Resources.Load<Texture2D>("LightMaps/Night"));
            // The book's map camera draws into a part of the page's texture, which the open book reads back from its
            // viewport (OpenBook.SetBookTexture); the part is guessed.
            GameObject book = Path(null, "MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)", false);
            SetViewport viewport = book.GetComponent<BookPageManager>().GroundCamera.AddComponent<SetViewport>();
            viewport.X = 0.1f;
            viewport.Y = 0.1f;
            viewport.W = 0.8f;
            viewport.H = 0.8f;
        }

        static partial void ShapeSystemsModel(string path, GameObject prefab)
        {
            Actor[] actor = prefab.GetComponents<Actor>();
            if (actor.Length > 0)
            {
                // The weapon that the model's art holds in its right hand, which MeshRenderManager replaces with the hero's
                // own (the hand's bone named as a biped rig names it; guessed, the art is missing).
                GameObject mesh = Path(prefab, "m_meshObject", false);
                Make(mesh, "Bip01 R Hand/Weapon: MeshRenderer");
                actor[0].Weapon1MeshList.Add(Path(mesh, "Bip01 R Hand/Weapon", false));
            }
            else if (IsWeapon(path))
            {
                // A weapon's art (the Equip table's Prefab of a piece with a weapon type): its mesh, named after the
                // art, which WeaponInfo moves into the hand of the model that takes it; one mesh for every weapon type (guessed).
                string name = path.Substring(0, path.LastIndexOf('/'));
                name = name.Substring(name.LastIndexOf('/') + 1);
                Make(prefab, ": WeaponInfo", name + ": MeshRenderer");
                Refer(prefab, "Weapon1Mesh", Path(prefab, name, false));
                Set(prefab, "Weapon2Mesh", null);
                Settle(prefab.transform);
                EngineHost.Complete(prefab, true);
            }
        }

        // A bundle's asset asked by ABLoader's default name, from a weapon's bundle that the Equip table names.
        static bool IsWeapon(string path)
        {
            if (s_Weapons == null)
            {
                s_Weapons = new List<string>();
                string table = System.IO.Path.Combine(EngineHost.AssetsFolder, "Bundles", "Tables", "Equip.txt");
                string[] rows = System.IO.File.ReadAllText(table, System.Text.Encoding.Unicode).Split("\r\n");
                // Rows from the fourth line: ID, note, Name, Icon, Type (a weapon type above 0), Prefab.
                for (int i = 3; i < rows.Length - 1; i++)
                {
                    string[] cells = rows[i].Split('\t');
                    if (int.Parse(cells[4]) > 0)
                    {
                        s_Weapons.Add(cells[5]);
                    }
                }
            }
            return s_Weapons.Exists(weapon => path.EndsWith("/" + weapon + "/loadouter"));
        }
    }
}
