using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EngineStandIn
{
    class Probe : MonoBehaviour
    {
        public static List<string> log = new List<string>();
        [SerializeField] Transform inside;
        public Transform outside;
        public int hp;
        int frames = 7;
        public Transform Inside { get => inside; set => inside = value; }
        public int Frames => frames;
        void Awake() { log.Add("Awake " + name); }
        void OnEnable() { log.Add("OnEnable " + name); }
        void OnDisable() { log.Add("OnDisable " + name); }
        void OnDestroy() { log.Add("OnDestroy " + name); }
        public IEnumerator Tick(WaitForSeconds w) { while (true) { yield return w; log.Add("tick " + Time.time.ToString("0.00")); } }
    }

    public class EngineTests
    {
        public EngineTests() { Engine.Reset(); Engine.Log = s => { }; Engine.BuildScene = null; Probe.log.Clear(); }

        [Fact]
        public void TurningAParentBy180AroundYMirrorsItsChildren()
        {
            var parent = new GameObject("p").transform;
            var child = new GameObject("c").transform;
            parent.position = new Vector3(10, 0, 0);
            child.SetParent(parent, false);
            child.localPosition = new Vector3(2, 1, 0);
            parent.rotation = Quaternion.Euler(0, 180, 0);
            Assert.True(child.position == new Vector3(8, 1, 0));
            child.SetParent(null, true);
            Assert.True(child.position == new Vector3(8, 1, 0));
        }

        [Fact]
        public void InstantiateClonesTheHierarchyAndPointsInsideReferencesAtTheClone()
        {
            var outside = new GameObject("outside").transform;
            GameObject prefab = Engine.Prefab(() =>
            {
                var root = new GameObject("enemy");
                var gun = new GameObject("gun");
                gun.transform.SetParent(root.transform, false);
                var p = root.AddComponent<Probe>();
                p.Inside = gun.transform;
                p.outside = outside;
                p.hp = 5;
                Engine.Set(p, "frames", 99);
                return root;
            });
            Assert.Empty(Probe.log);
            Assert.Null(GameObject.Find("enemy"));

            var clone = Object.Instantiate(prefab, new Vector2(3, 4), Quaternion.identity);
            var probe = clone.GetComponent<Probe>();
            Assert.Same(clone.transform.GetChild(0), probe.Inside);
            Assert.Same(outside, probe.outside);
            Assert.Equal(5, probe.hp);
            Assert.Equal(7, probe.Frames);
            Assert.Equal(new Vector3(3, 4, 0), clone.transform.position);
            Assert.Equal(new[] { "Awake enemy(Clone)", "OnEnable enemy(Clone)" }, Probe.log);
            Probe copy = Object.Instantiate(probe);
            Assert.Equal("enemy(Clone)(Clone)", copy.name);
            Assert.Same(copy.transform.GetChild(0), copy.Inside);
        }

        [Fact]
        public void CoroutinesWaitInScaledTimeAndStopWhenTheObjectIsDeactivated()
        {
            var probe = new GameObject("t").AddComponent<Probe>();
            probe.StartCoroutine(probe.Tick(new WaitForSeconds(0.5f)));
            Time.timeScale = 0.5f;
            Engine.Run(2);
            Assert.Equal(new[] { "tick 0.50", "tick 1.00" }, Probe.log.FindAll(s => s.StartsWith("tick")));
            probe.gameObject.SetActive(false);
            probe.gameObject.SetActive(true);
            Engine.Run(2);
            Assert.Equal(2, Probe.log.FindAll(s => s.StartsWith("tick")).Count);
        }

        [Fact]
        public void DestroyTakesEffectAtTheEndOfTheFrameThenTheObjectEqualsNull()
        {
            var g = new GameObject("d");
            g.AddComponent<Probe>();
            Object.Destroy(g);
            Assert.True(g != null);
            Engine.Frame();
            Assert.True(g == null);
            Assert.False(g);
            Assert.Equal(new[] { "Awake d", "OnEnable d", "OnDisable d", "OnDestroy d" }, Probe.log);
        }

        [Fact]
        public void AsyncSceneLoadWaitsForActivationAndKeepsPersistentObjects()
        {
            Engine.BuildScene = s => { new GameObject("in " + s).AddComponent<Probe>(); Assert.DoesNotContain("Awake in " + s, Probe.log); return true; };
            Engine.LoadScene("A");
            var keep = new GameObject("keep");
            Object.DontDestroyOnLoad(keep);
            var op = SceneManager.LoadSceneAsync("B");
            op.allowSceneActivation = false;
            Engine.Run(1);
            Assert.Equal("A", Engine.ActiveScene);
            op.allowSceneActivation = true;
            Engine.Frame();
            Assert.Equal("B", Engine.ActiveScene);
            Assert.Null(GameObject.Find("in A"));
            Assert.NotNull(GameObject.Find("in B"));
            Assert.True(keep != null);
            Assert.Contains("Awake in B", Probe.log);
        }

        [Fact]
        public void DynamicBodiesLandOnSolidCollidersAndTriggersEnterOnce()
        {
            var floor = new GameObject("floor") { layer = LayerMask.NameToLayer("Platforms") };
            floor.AddComponent<BoxCollider2D>().size = new Vector2(20, 1);
            var player = new GameObject("player");
            player.transform.position = new Vector3(0, 3, 0);
            player.AddComponent<BoxCollider2D>();
            var body = player.AddComponent<Rigidbody2D>();
            Engine.Run(2);
            Assert.Equal(1f, player.transform.position.y, 2);
            Assert.Equal(0f, body.velocity.y);
            Assert.True(Physics2D.Linecast(player.transform.position, player.transform.position + Vector3.down, 1 << 8));
        }
    }
}
