// The "BoardItems" pool the board spawns from by name (tabs, tokens, projectiles, effects) and the
// blank sprites the board looks up by name. The level scene and the level editor scene each call
// BoardItems.CreatePool() and take Board.TokenSprites from TokenSprites().
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The board's pool and sprites. The prefab list is built once and reused by each scene that
    /// calls CreatePool.
    /// </summary>
    static class BoardItems
    {
        /// <summary>
        /// token01 to token07.
        /// </summary>
        static readonly string[] Tokens = Enumerable.Range(1, 7).Select(i => "token0" + i).ToArray();

        /// <summary>Sprite names the code passes to Board.getTokenSprite.</summary>
        static readonly string[] SpriteNames = "tile1 tile2 tab_grid gold_tile metal1 metal2 crystal stone_01 stone_02 lava_01 thing_01 ice_01 ice_02 chain chest_closed onboard_powerup_01 onboard_powerup_02a onboard_powerup_02b onboard_powerup_03"
            .Split(' ').Concat(Enumerable.Range(1, 17).Select(i => "b" + i)).Concat(Tokens).ToArray();

        /// <summary>
        /// The prefab cache shared by every CreatePool call. Its first entry is always the Tab
        /// prefab.
        /// </summary>
        static List<GameObject> prefabs;

        /// <summary>
        /// Returns a new list each call: 43 blank sprites in SpriteNames order, which is 19 named
        /// tiles, then b1 to b17, then token01 to token07.
        /// </summary>
        public static List<Sprite> TokenSprites() => SpriteNames.Select(UnityEngine.Sprite.Blank).ToList();

        /// <summary>Creates the pool in the scene being built and registers every prefab with it.</summary>
        public static SpawnPool CreatePool()
        {
            // The cache is rebuilt when it was never made, or when its first prefab tests false
            // through Unity's object-to-bool conversion, as a destroyed object does.
            if (prefabs == null || !prefabs[0]) prefabs = Prefabs();
            // The pool is named "BoardItems", the name PoolEffect uses to find it again.
            var pool = PoolManager.Pools.Create("BoardItems");
            foreach (var p in prefabs) pool.AddPrefab(p);
            return pool;
        }

        /// <summary>
        /// Local Add makes each prefab with Engine.NewPrefab, lets the builder fill it, and appends
        /// it. The 30 entries are 14 built ones, three timed sprites, six bursts and the seven
        /// token bursts.
        /// </summary>
        static List<GameObject> Prefabs()
        {
            var list = new List<GameObject>();
            void Add(string name, Action<GameObject> build) { var p = Engine.NewPrefab(name); build(p); list.Add(p); }
            Add("Tab", Tab);
            Add("Token", Token);
            // Two names share one builder. Each gets a sprite named after its own prefab and the
            // same ExplodePowerUp2 behaviour.
            Add("ExplodePowerUp2", Projectile);
            Add("Arrow", Projectile);
            Add("BombParticle", p => { p.AddComponent<ParticleSystem>(); p.AddComponent<BombParticle>(); });
            Add("BottleOpen", p =>
            {
                // The bottle's three states are separate child sprites.
                var b = p.AddComponent<BottleOpen>();
                b.Bottle = Ui.Sprite2D("Bottle", p.transform, "bottle");
                b.Empty = Ui.Sprite2D("Empty", p.transform, "bottle_empty");
                b.Tampa = Ui.Sprite2D("Tampa", p.transform, "bottle_cap");
            });
            Add("ExplodePowerUp1Trail", p => { Sprite(p, "trail"); p.AddComponent<ExplodePowerUp01Trail>(); });
            Add("ChestCompleted", p =>
            {
                var c = p.AddComponent<ChestCompleted>();
                c.Chest = Ui.Sprite2D("Chest", p.transform, "chest_closed");
                c.item = Ui.Sprite2D("item", p.transform);
                c.ChestOpen = Ui.Sprite2D("ChestOpen", p.transform, "chest_open");
            });
            Add("BonusPowerUp", p => { Sprite(p, null); p.AddComponent<BonusPowerUp>(); });
            // Both coin prefabs carry a 3D text label as their only child.
            Add("prefab_coinbonus", p => p.AddComponent<CoinBonus>().label = Ui.Text3D("label", p.transform));
            Add("prefab_coinuse", p => p.AddComponent<CoinUse>().label = Ui.Text3D("label", p.transform));
            Add("prefab_tokenbonus", p =>
            {
                var e = p.AddComponent<ExtraTokenBonus>();
                e.label = Ui.Text3D("label", p.transform);
                e.Sprite = Ui.Sprite2D("Sprite", p.transform);
            });
            Add("water_ball", p => { Sprite(p, "water_ball"); p.AddComponent<WaterBall>(); });
            Add("StaffMagic", p => { Sprite(p, "staff_magic"); p.AddComponent<StaffMagic>(); });
            // Despawned by their callers after a few seconds.
            foreach (var n in new[] { "fire_burn", "thing_kill", "ice_smoke" }) Add(n, p => Sprite(p, n));
            // Particle bursts nothing despawns: each goes back to the pool when its burst is over.
            foreach (var n in new[] { "prefab_crystalbreak", "prefab_stonebreak_small", "prefab_stonebreak", "ExplodeBomb", "ExplodePowerUp1", "prefab_chainbreak" }.Concat(Tokens))
                Add(n, p => { Sprite(p, n); p.AddComponent<PoolEffect>(); });
            // The names token01 to token07 here are burst effects with PoolEffect, separate from
            // the Token prefab.
            return list;
        }

        /// <summary>
        /// A null name leaves the renderer's sprite unassigned.
        /// </summary>
        static SpriteRenderer Sprite(GameObject p, string name)
        {
            var r = p.AddComponent<SpriteRenderer>();
            if (name != null) r.sprite = UnityEngine.Sprite.Blank(name);
            return r;
        }

        static void Tab(GameObject p)
        {
            var t = p.AddComponent<BoardTab>();
            t.TabSprite = Sprite(p, "tile1");
            // EditorScene.Over uses this collider's enabled flag to decide whether the pointer can
            // rest on a tab.
            p.AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
            var tr = p.transform;
            t.SpriteTokenSpecial = Ui.Sprite2D("SpriteSpecialToken", tr, null, false);
            t.SpriteTokenSpecial2 = Ui.Sprite2D("SpriteSpecialToken2", tr, null, false);
            t.border1Sprite = Ui.Sprite2D("Border1", tr, null, false);
            t.border2Sprite = Ui.Sprite2D("Border2", tr, null, false);
            t.border3Sprite = Ui.Sprite2D("Border3", tr, null, false);
            t.border4Sprite = Ui.Sprite2D("Border4", tr, null, false);
            t.spriteFocused = Ui.Sprite2D("Focused", tr, "tab_focused", false);
            t.IceEffect = Ui.Sprite2D("IceEffect", tr, null, false);
            // The editor labels are created and then deactivated explicitly, unlike the children
            // above, which are made with the false flag.
            t.labelEmptyEditor = Ui.Text3D("labelEmptyEditor", tr, "Empty");
            t.labelNoSpawnEditor = Ui.Text3D("labelNoSpawnEditor", tr, "No spawn");
            t.labelEmptyEditor.gameObject.SetActive(false);
            t.labelNoSpawnEditor.gameObject.SetActive(false);
        }

        static void Token(GameObject p)
        {
            Sprite(p, null);
            p.AddComponent<Animator>();
            // The token's collider is 56 by 56 by 40, a little inside the tab's 60 by 60.
            p.AddComponent<BoxCollider>().size = new Vector3(56, 56, 40);
            p.AddComponent<ScaleUpDown>();
            // The selection effect is off until the game turns it on.
            p.AddComponent<TokenSelecionadoEffect>().enabled = false;
            // global:: is needed because this class's own Token method hides the Token type inside
            // it.
            var k = p.AddComponent<global::Token>();
            k.Info = new TokenInfo();
            var tr = p.transform;
            k.PresoSprite = Ui.Sprite2D("PresoSprite", tr, null, false);
            k.FakeToken = Ui.Sprite2D("FakeToken", tr, null, false);
            k.ChestSprite = Ui.Sprite2D("ChestSprite", tr, "chest_closed", false);
            k.TokenArrow = Ui.Sprite2D("TokenArrow", tr, "chain_arrow", false);
            k.arrowSprite = Ui.Sprite2D("arrowSprite", tr, "arrow", false);
            k.arrowSpriteAnim = Ui.Sprite2D("arrowSpriteAnim", tr, "arrow", false);
            k.ThingEat = Ui.Obj("ThingEat", tr, false);
            k.ThingEat.AddComponent<Animator>();
            k.FocoChain = Ui.Obj("FocoChain", tr, false);
            k.FocoPoder = Ui.Obj("FocoPoder", tr, false);
            k.FocoPoderTop = Ui.Obj("FocoPoderTop", tr, false);
            k.NotValid = Ui.Obj("NotValid", tr, false);
            k.DoubleToken = Ui.Obj("DoubleToken", tr, false);
        }

        /// <summary>A power-up blast: a trigger that flies along a row or column and hits the tokens it touches.</summary>
        static void Projectile(GameObject p)
        {
            // Unity raises trigger messages only when one of the bodies has a Rigidbody. Gravity
            // is off so the blast keeps to its row or column.
            Sprite(p, p.name);
            var c = p.AddComponent<BoxCollider>();
            c.size = new Vector3(10, 10, 40);
            c.isTrigger = true;
            p.AddComponent<Rigidbody>().useGravity = false;
            p.AddComponent<ExplodePowerUp2>();
        }
    }

    /// <summary>A particle burst of the pool: it goes back to the pool once its burst is over.</summary>
    sealed class PoolEffect : MonoBehaviour
    {
        /// <summary>
        /// The delay in seconds passed to Despawn.
        /// </summary>
        public float Seconds = 1f;

        /// <summary>
        /// The pool sends OnSpawned on each spawn, so the effect is scheduled to return then. For
        /// example, an effect spawned at time t goes back at t+1s, and this works only while a pool
        /// named "BoardItems" exists.
        /// </summary>
        void OnSpawned() => PoolManager.Pools["BoardItems"].Despawn(transform, Seconds);
    }
}
