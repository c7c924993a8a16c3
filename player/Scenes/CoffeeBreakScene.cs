using UnityEngine;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// The CoffeeBreak interlude (loaded beside the Stage scene) and its cast. The cast and the
    /// triggers are on a layer of their own that touches nothing of the stage.
    /// </summary>
    public static class CoffeeBreakScene
    {
        const string Layer = "CoffeeBreak";

        public static void Register()
        {
            int own = LayerMask.NameToLayer(Layer);
            for (int other = 0; other < 32; other++)
                if (other != own) Physics2D.IgnoreLayerCollision(own, other);
            Engine.RegisterScene("CoffeeBreak", Scene);
            Engine.RegisterPrefab("Prefabs/mappy_cb", () => Cast<MappyBreak>("mappy_cb", "Mappy", 0.4f).gameObject);
            Engine.RegisterPrefab("Prefabs/nyamco_cb", () => Cast<NyamcoBreak>("nyamco_cb", "Nyamco", 1.6f).gameObject);
            Engine.RegisterPrefab("Prefabs/mewkies_cb1", () => Cast<MewkiesBreak>("mewkies_cb1", "Mewkies").gameObject);
            Engine.RegisterPrefab("Prefabs/mewkies_cb2", () => Cast<MewkiesBreak>("mewkies_cb2", "Mewkies").gameObject);
            Engine.RegisterPrefab("Prefabs/gosenzo_cb", () => Cast<GosenzoBreak>("gosenzo_cb", "Untagged").gameObject);
            Engine.RegisterPrefab("Prefabs/nyamco_baloon", Baloon);
            Engine.RegisterPrefab("Prefabs/mappyKids", Kids);
            Engine.RegisterPrefab("Prefabs/taizou", Taizou);
        }

        static T Cast<T>(string name, string tag, float height = 0.8f) where T : Component
        {
            var go = Go(name, null, tag, Layer);
            go.Add<SpriteRenderer>();
            go.Add<Animator>();
            go.Add<Rigidbody2D>().isKinematic = true;
            go.Box(0.6f, height, true);
            return go.Add<T>();
        }

        static GameObject Baloon()
        {
            var go = Go("nyamco_baloon", null, "NyamcoBaloon", Layer);
            go.Add<SpriteRenderer>();
            go.Add<Rigidbody2D>().isKinematic = true;
            go.Box(0.6f, 1f, true);
            go.Add<NyamcoBaloon>();
            return go;
        }

        // Mappy's kids walk to the right.
        static GameObject Kids()
        {
            var kid = Cast<MappyKids>("mappyKids", "Untagged").gameObject;
            kid.transform.localScale = new Vector3(-1, 1, 1);
            return kid;
        }

        // Taizou's harpoon: a tail and a tip; the line of the tip reaches far to the left.
        static GameObject Taizou()
        {
            var go = Cast<TaizouMappy>("taizou", "Untagged").gameObject;
            var tail = Go("tail", go.transform, null, Layer, -0.35f);
            tail.Add<SpriteRenderer>().enabled = false;
            tail.SetActive(false);
            var tip = Go("tip", go.transform, "Taizou", Layer, -0.35f);
            tip.Add<SpriteRenderer>();
            tip.Box(24f, 0.4f, true).offset = new Vector2(-12f, 0);
            tip.SetActive(false);
            return go;
        }

        /// <summary>A trigger made of one box for each (centre x, width) given.</summary>
        static void Trigger<T>(Transform parent, params (float x, float width)[] boxes) where T : Component
        {
            var go = Go(typeof(T).Name, parent, null, Layer);
            foreach (var box in boxes)
            {
                var collider = go.AddComponent<BoxCollider2D>();
                collider.size = new Vector2(box.width, 6f);
                collider.offset = new Vector2(box.x, 0);
                collider.isTrigger = true;
            }
            go.Add<T>();
        }

        static void Scene()
        {
            var controller = Go("CoffeeBreakController");
            controller.Audio("bgm_coffee_break", 6);
            Trigger<FirstTrigger>(controller.transform, (4f, 1f));
            // right of the screen, and everything far to the left of it
            Trigger<SecondTrigger>(controller.transform, (4.5f, 1f), (-24f, 32f));
            controller.Add<CoffeeBreakController>();
        }
    }
}
