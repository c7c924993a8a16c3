using UnityEngine;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// The prefabs the stage generator places: the stage pieces, Mappy, the items and the score
    /// pop-ups. Columns sit 1.2 apart around the stage's x, floor rows 1.4 apart from the top; cell
    /// row r stands on floor row r + 1, the bottom row on the lower floor.
    /// </summary>
    public static class StageParts
    {
        public const float Column = 1.2f;
        public const float Height = 9f;

        public const float LowerFloorY = -4.45f;

        public static float FloorY(int y) { return 2.3f - 1.4f * y; }

        /// <summary>Where a character stands in cell row r: on floor row r + 1, or on the lower floor.</summary>
        public static float CellY(int r) { return (r < 4 ? FloorY(r + 1) : LowerFloorY) + 0.55f; }

        /// <summary>The layer collision matrix: knocked-down, beam-hit and hidden cats do not touch Mappy.</summary>
        static void LayerMatrix()
        {
            foreach (var mappy in new[] { "Mappy", "Mappy_Jump" })
                foreach (var cat in new[] { "Enemy_Lying", "Enemy_Damage", "Nyamco_Hide", "HideFinish", "Nyamco_Found" })
                    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(mappy), LayerMask.NameToLayer(cat));
        }

        public static void Register()
        {
            LayerMatrix();
            Engine.RegisterPrefab("Prefabs/Stage_of_non_scroll", () => StagePiece("Stage_of_non_scroll", Stage.StageKind.NonScroll));
            Engine.RegisterPrefab("Prefabs/Stage_Left", () => StagePiece("Stage_Left", Stage.StageKind.Left));
            Engine.RegisterPrefab("Prefabs/Stage_Middle", () => StagePiece("Stage_Middle", Stage.StageKind.Middle));
            Engine.RegisterPrefab("Prefabs/Stage_Right", () => StagePiece("Stage_Right", Stage.StageKind.Right));
            Engine.RegisterPrefab("Prefabs/Stage_Tutorial_of_non_scroll", () => StagePiece("Stage_Tutorial_of_non_scroll", Stage.StageKind.NonScroll, true));
            Engine.RegisterPrefab("Prefabs/Stage_Tutorial_Left", () => StagePiece("Stage_Tutorial_Left", Stage.StageKind.Left, true));
            Engine.RegisterPrefab("Prefabs/Stage_Tutorial_Right", () => StagePiece("Stage_Tutorial_Right", Stage.StageKind.Right, true));
            Engine.RegisterPrefab("Prefabs/mappy", MappyPrefab);
            Engine.RegisterPrefab("Prefabs/target_radio", () => ItemPrefab("target_radio", "BoomBox"));
            Engine.RegisterPrefab("Prefabs/TV", () => ItemPrefab("TV", "Television"));
            Engine.RegisterPrefab("Prefabs/PC", () => ItemPrefab("PC", "PC"));
            Engine.RegisterPrefab("Prefabs/Mona Lisa", () => ItemPrefab("Mona Lisa", "Picture"));
            Engine.RegisterPrefab("Prefabs/CashBox", () => ItemPrefab("CashBox", "CashBox"));
            Engine.RegisterPrefab("Prefabs/AddScore", AddScore);
            Engine.RegisterPrefab("Prefabs/Bonus", Bonus);
            Engine.RegisterPrefab("Prefabs/floor_hitpoint", FloorHitPoint);
            Engine.RegisterPrefab("Prefabs/mewkies", Mewkies);
            Engine.RegisterPrefab("Prefabs/nyamco", Nyamco);
            Engine.RegisterPrefab("Prefabs/door_closeL", () => DoorPrefab<NormalDoor>("door_closeL", "leftDoor", "leftDoor"));
            Engine.RegisterPrefab("Prefabs/door_closeR", () => DoorPrefab<NormalDoor>("door_closeR", "rightDoor", "rightDoor"));
            Engine.RegisterPrefab("Prefabs/powerdoorL", () => DoorPrefab<PowerDoor>("powerdoorL", "PowerDoor", "leftDoor"));
            Engine.RegisterPrefab("Prefabs/powerdoorR", () => DoorPrefab<PowerDoor>("powerdoorR", "PowerDoor", "rightDoor"));
            Engine.RegisterPrefab("Prefabs/Beam", Beam);
            Engine.RegisterPrefab("Prefabs/DestroyScore", DestroyScore);
            Engine.RegisterPrefab("Prefabs/nyamco1000", Nyamco1000);
            Engine.RegisterPrefab("Prefabs/Gosenzo", Gosenzo);
        }

        static T Sensor<T>(string name, Transform parent, float x, float width, string tag = null) where T : Component
        {
            var go = Go(name, parent, tag, null, x, -0.5f);
            go.Box(width, Height, true);
            return go.Add<T>();
        }

        /// <summary>One stage piece: cells, floors with their tap roots, walls and the trigger zones.</summary>
        public static GameObject StagePiece(string name, Stage.StageKind kind, bool tutorial = false)
        {
            var root = Go(name);
            var stage = root.Add<Stage>();
            stage.myKind = kind;
            string[] floorTags = { "rootMostFloorLeft", "rootFloorLeft", "rootFloorMiddle", "rootFloorRight", "rootMostFloorRight" };

            var cells = Go("Cells", root.transform, "Cell");
            for (int y = 0; y < 5; y++)
            {
                var column = Go("column" + (y + 1), cells.transform, "column" + (y + 1));
                for (int x = 0; x < 5; x++)
                    Go("cell" + x, column.transform, "row" + (x + 1), null, Column * (x - 2), CellY(y)).Add<Cell>().stage = stage;
            }

            var floors = Go("Floors", root.transform);
            for (int y = 0; y < 5; y++)
            {
                for (int x = 0; x < 5; x++)
                {
                    var tapRoot = Go(floorTags[x], floors.transform, floorTags[x], "RayColl", Column * (x - 2), FloorY(y));
                    tapRoot.Box(Column, 0.6f, true);
                    tapRoot.Add<Tap>();
                    var floor = Go("floor", tapRoot.transform, "left" + (y + 1), "Floor");
                    floor.Add<SpriteRenderer>();
                    floor.Box(Column, 0.2f);
                    floor.Add<PlatformEffector2D>();
                    floor.Audio("se_floor");
                    floor.Add<Floor>().stage = stage;
                }
            }

            var walls = Go("Walls", root.transform);
            for (int y = 0; y < 5; y++)
            {
                var row = Go("left" + (y + 1), walls.transform, "left" + (y + 1));
                for (int w = 0; w < 4; w++)
                {
                    var wall = Go("wall" + w, row.transform, "wall" + w, "Wall", Column * (w - 2) + Column / 2, CellY(y) + 0.05f);
                    wall.Add<SpriteRenderer>();
                    wall.Box(0.2f, 1.0f, true);
                    wall.Add<Wall>().Set("stage", stage);
                }
            }

            // the lower floor spans the middle columns; the outer ones are the trampoline shafts
            var lower = Go("LowerFloor", root.transform, null, "LowerFloor", 0, LowerFloorY);
            lower.Box(Column * 3, 0.2f);
            lower.Add<PlatformEffector2D>();
            lower.Add<LowerFloor>();
            if (kind == Stage.StageKind.NonScroll || kind == Stage.StageKind.Left)
                Sensor<MostWall>("MostWallLeft", root.transform, -2.5f * Column, 0.2f).gameObject.layer = LayerMask.NameToLayer("MostWall");
            if (kind == Stage.StageKind.NonScroll || kind == Stage.StageKind.Right)
                Sensor<MostWall>("MostWallRight", root.transform, 2.5f * Column, 0.2f).gameObject.layer = LayerMask.NameToLayer("MostWall");

            Sensor<FloorCheckTrigger>("LeftTrigger", root.transform, -Column / 2, 0.1f, "LeftTrigger").Set("stage", stage);
            Sensor<FloorCheckTrigger>("RightTrigger", root.transform, Column / 2, 0.1f, "RightTrigger").Set("stage", stage);
            for (int x = 1; x <= 3; x++)
                Sensor<FloorCheckForFall>("FloorCheckForFall" + x, root.transform, Column * (x - 2), Column).Set("stage", stage).Set("x", x);
            Sensor<ParabolaTrigger>("LeftParabola", root.transform, -1.5f * Column, 0.1f, "LeftParabola").Set("stage", stage);
            Sensor<ParabolaTrigger>("RightParabola", root.transform, 1.5f * Column, 0.1f, "RightParabola").Set("stage", stage);
            Sensor<ScrollTrigger>("ScrollTriggerLeft", root.transform, -2 * Column, 0.1f);
            Sensor<ScrollTrigger>("ScrollTriggerRight", root.transform, 2 * Column, 0.1f);

            Trampoline(root.transform, -2 * Column, kind == Stage.StageKind.NonScroll || kind == Stage.StageKind.Left ? "left" : "middle", tutorial);
            Trampoline(root.transform, 2 * Column, kind == Stage.StageKind.NonScroll || kind == Stage.StageKind.Right ? "right" : "middle", tutorial);
            return root;
        }

        public static void Trampoline(Transform parent, float x, string side, bool tutorial)
        {
            var go = Go("Trampoline", parent, null, "Trampoline", x, -4.3f);
            go.Box(0.6f, 0.2f, true);
            go.Audio("se_trampoline");
            var animator = go.Add<Animator>();
            MonoBehaviour trampoline = tutorial ? (MonoBehaviour)go.Add<TutorialTrampoline>() : go.Add<Trampoline>();
            trampoline.Set("isLeft", side == "left").Set("isMiddle", side == "middle");
            foreach (var trigger in new[] { "LeftTrampoline", "RightTrampoline" })
                Engine.AddAnimationEvent(animator, trigger, 0.3f, "TrampolineFinish");
            Engine.AddAnimationEvent(animator, "Default", 0f, "TrampolineStart");
        }

        /// <summary>A character's parts: root collider, body (walls), foot (floors) and eye (floors ahead).</summary>
        public static GameObject Character<TChar, TBody, TFoot, TEye>(string name, string tag, string bodyTag, string layer)
            where TChar : global::Character where TBody : Body where TFoot : Foot where TEye : Component
        {
            var root = Go(name, null, tag, layer);
            var character = root.Add<TChar>();
            root.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
            root.Add<SpriteRenderer>();
            root.Audio("se_" + tag.ToLowerInvariant());
            var body = Go("body", root.transform, bodyTag, "CharaBody");
            body.Box(0.4f, 0.6f, true);
            body.Add<TBody>().character = character;
            var foot = Go("foot", root.transform, "Foot", "CharaFoot", 0, -0.4f);
            foot.Box(0.3f, 0.1f);
            foot.Add<TFoot>().character = character;
            var eye = Go("eye", root.transform, null, null, -0.6f, -0.5f);
            eye.Box(0.2f, 0.2f, true);
            eye.Add<TEye>();
            return root;
        }

        static GameObject MappyPrefab()
        {
            var root = Character<Mappy, MappyBody, MappyFoot, MappyEye>("mappy", "Mappy", "MappyBody", "Mappy");
            root.GetComponent<SpriteRenderer>().enabled = false;
            var mappy = root.GetComponent<Mappy>();
            mappy.gameClearClip = Engine.Clip("se_clear", 3);
            mappy.gameOverClip = Engine.Clip("se_miss", 2);
            return root;
        }

        /// <summary>The knock-down animation's events, shared by the cats.</summary>
        static void LyingEvents(Animator animator)
        {
            Engine.AddAnimationEvent(animator, "Lying", 0.3f, "LyingAnimation");
            Engine.AddAnimationEvent(animator, "Lying", 1.0f, "LyingFinish");
        }

        static GameObject Mewkies()
        {
            var root = Character<global::Mewkies, MewkiesBody, MewkiesFoot, MewkiesEye>("mewkies", "Mewkies", "MewkiesBody", "Mewkies_Normal");
            LyingEvents(root.GetComponent<Animator>());
            return root;
        }

        static GameObject Nyamco()
        {
            var root = Character<global::Nyamco, NyamcoBody, NyamcoFoot, NyamcoEye>("nyamco", "Nyamco", "NyamcoBody", "Nyamco_Normal");
            var animator = root.GetComponent<Animator>();
            LyingEvents(animator);
            Engine.AddAnimationEvent(animator, "Hide", 2.9f, "NotFoundCallBack");
            Engine.AddAnimationEvent(animator, "Hide", 3.0f, "HideFinish");
            Engine.AddAnimationEvent(animator, "Found", 1.5f, "FoundFinish");
            return root;
        }

        static GameObject DoorPrefab<T>(string name, string tag, string side) where T : Door
        {
            var go = Go(name, null, tag, "Door");
            Go("door", go.transform, side).Add<SpriteRenderer>();
            go.Box(0.3f, 1.0f, true);
            var animator = go.Add<Animator>();
            go.Add<T>();
            foreach (var s in new[] { "L", "R" })
            {
                Engine.AddAnimationEvent(animator, "Open" + s, 0.2f, "CloseToOpenTransition");
                Engine.AddAnimationEvent(animator, "PowerOpen" + s, 0.2f, "CloseToOpenTransition");
                Engine.AddAnimationEvent(animator, "Close" + s, 0.2f, "OpenToCloseTransition");
                Engine.AddAnimationEvent(animator, "PowerClose" + s, 0.2f, "OpenToCloseTransition");
            }
            return go;
        }

        static GameObject Beam()
        {
            var go = Go("Beam", null, "Beam", "Beam");
            go.Add<SpriteRenderer>();
            go.Box(0.3f, 1.0f, true);
            go.Audio("se_beam", 2);
            go.Add<global::Beam>();
            return go;
        }

        static GameObject DestroyScore()
        {
            var go = Go("DestroyScore", null, "DestroyScore");
            for (int i = 0; i < 4; i++) Go("n" + (i + 1), go.transform).Add<SpriteRenderer>();
            Go("Bonus", go.transform).SetActive(false);
            go.Add<global::DestroyScore>();
            return go;
        }

        static GameObject Nyamco1000()
        {
            var go = Go("nyamco1000", null, "nyamco1000");
            go.Add<SpriteRenderer>();
            go.Add<global::Nyamco1000>();
            return go;
        }

        static GameObject Gosenzo()
        {
            var go = Go("Gosenzo");
            go.Add<Animator>();
            go.Audio("se_gosenzo");
            go.Add<global::Gosenzo>().Set("ringtone", Engine.Clip("se_ringtone", 2));
            return go;
        }

        static GameObject ItemPrefab(string name, string tag)
        {
            var go = Go(name, null, tag, "Item");
            go.Add<SpriteRenderer>();
            go.Add<Item>();
            go.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            return go;
        }

        static GameObject AddScore()
        {
            var go = Go("AddScore", null, "AddScore");
            foreach (var digit in new[] { "000", "00", "0" }) Go(digit, go.transform).Add<SpriteRenderer>();
            return go;
        }

        static GameObject Bonus()
        {
            var go = Go("Bonus", null, "Bonus");
            foreach (var part in new[] { "x", "nn", "n" }) Go(part, go.transform).Add<SpriteRenderer>();
            go.Add<global::Bonus>();
            return go;
        }

        static GameObject FloorHitPoint()
        {
            var go = Go("floor_hitpoint", null, "floorHP");
            go.Add<SpriteRenderer>();
            go.Add<FloorHP>();
            return go;
        }
    }
}
