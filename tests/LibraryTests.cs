/*
 * Builds small scenes by hand with Host.Clear, new GameObjects and Host.Start, then steps game
 * time with Host.Run or single frames with Host.Frame and checks what the library classes did.
 * Manager and Entity set up an EntityManager with named pools and register Listener entities in
 * groups. Logs captures the raised log messages while it is open, and Step records FSM callbacks
 * into a shared list. The coin test uses the launched game through Play instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The library parts (entity messages, pools, FSM, Blur, Rotate, Coin, ReporterGUI), each in a tiny scene
/// of its own, or in the launched game for the coin.
/// </summary>
public class LibraryTests
{
	/// <summary>An entity that writes down each message it gets and who sent the last one.</summary>
	public class Listener : GameEntity
	{
		/// <summary>
		/// Holds the messages in the order they arrived.
		/// </summary>
		public List<int> got = new List<int>();
		public GameEntity lastSender;

		public override void ReceiveMessage(int msg, GameEntity sender)
		{
			got.Add(msg);
			lastSender = sender;
		}
	}

	/// <summary>A state that writes its Enter, Execute and Exit into a shared log.</summary>
	class Step : State
	{
		readonly List<string> log;
		/// <summary>
		/// Sum of the delta values given to Execute, so tests can tell how much time the state ran.
		/// </summary>
		public float executed;

		public Step(int id, List<string> log) { STATE = id; this.log = log; }
		public override void Enter() { log.Add("enter " + STATE); }
		public override void Execute(float delta) { log.Add("run " + STATE); executed += delta; }
		public override void Exit() { log.Add("exit " + STATE); }
	}

	/// <summary>Runs an FSM from its Update, as the FSM asks of its owner.</summary>
	public class FsmOwner : MonoBehaviour
	{
		public FSM fsm;
		/// <summary>
		/// Passes Time.deltaTime, a fixed 1/30 s in this host, once a frame.
		/// </summary>
		void Update() { fsm.CustomUpdate(Time.deltaTime); }
	}

	/// <summary>Moves its object along x by a fixed step each frame.</summary>
	public class Mover : MonoBehaviour
	{
		public float step;
		void Update() { transform.position += Vector3.right * step; }
	}

	/// <summary>A scene with an EntityManager holding a pool per name, each of that many preloaded copies.</summary>
	static EntityManager Manager(params (string name, int preloaded)[] pools)
	{
		// Every pool is listed on m_PoolsPrefabs before Host.Start and Initialize; the pool tests
		// then find each pool by its name in Pools.
		Host.Clear();
		EntityManager manager = new GameObject("EntityManager").AddComponent<EntityManager>();
		foreach (var pool in pools)
			manager.m_PoolsPrefabs.Add(new EntityObject { Prefab = new GameObject(pool.name), name = pool.name, PreloadedItems = pool.preloaded });
		Host.Start();
		manager.Initialize();
		return manager;
	}

	static Listener Entity(EntityManager manager, int group, bool active = true)
	{
		Listener entity = new GameObject("Entity").AddComponent<Listener>();
		// The group and active flag are set before AddEntity registers the entity; an entity made
		// inactive gets no messages.
		entity.mI_EntityGroupID = group;
		entity.isActive = active;
		manager.AddEntity(entity.gameObject);
		return entity;
	}

	/// <summary>The log lines written while it is open, as "Type: text".</summary>
	sealed class Logs : List<string>, IDisposable
	{
		/// <summary>
		/// Subscribes to the static log event when created and unsubscribes on Dispose, so a using
		/// declaration stops the capture at the end of its test instead of letting it run into
		/// later tests.
		/// </summary>
		public Logs() { Application.logMessageReceived += OnLog; }
		void OnLog(string condition, string trace, LogType type) { Add(type + ": " + condition); }
		public void Dispose() { Application.logMessageReceived -= OnLog; }
	}

	// ---- entity messages ----

	[Fact]
	public void ADispatchedMessageReachesItsGroupAfterItsDelay()
	{
		EntityManager manager = Manager();
		Listener sender = Entity(manager, 1);
		Listener receiver = Entity(manager, 2);

		// Sends 7 to group 2 with a 0.5 s delay: it has not arrived after 0.4 s, has arrived after
		// 0.6 s with the sender passed along, and nothing reaches group 1.
		manager.DispatchMessage(0.5f, sender, 2, 7);
		Host.Run(0.4f);
		Assert.Empty(receiver.got);
		Host.Run(0.2f);

		Assert.Equal(new[] { 7 }, receiver.got);
		Assert.Same(sender, receiver.lastSender);
		Assert.Empty(sender.got);
	}

	[Fact]
	public void MessagesArriveInTheOrderTheyAreDue()
	{
		EntityManager manager = Manager();
		Listener receiver = Entity(manager, 1);

		// The 2 s message is queued before the 0.5 s one, yet 5 arrives first by 0.6 s and 20 only
		// by 2.1 s, after which the queue is empty.
		manager.DispatchMessage(2f, null, 1, 20);
		manager.DispatchMessage(0.5f, null, 1, 5);
		Host.Run(0.6f);
		Assert.Equal(new[] { 5 }, receiver.got);
		Host.Run(1.5f);

		Assert.Equal(new[] { 5, 20 }, receiver.got);
		Assert.Empty(manager.mL_MSG_QUEUE);
	}

	[Fact]
	public void AnInactiveEntityGetsNothingWhileItsActiveGroupmateDoes()
	{
		EntityManager manager = Manager();
		Listener asleep = Entity(manager, 3, false);
		Listener awake = Entity(manager, 3);

		// Both entities share group 3; only the active one records the message.
		manager.DispatchMessage(0.1f, null, 3, 1);
		Host.Run(0.2f);

		Assert.Empty(asleep.got);
		Assert.Equal(new[] { 1 }, awake.got);
	}

	[Fact]
	public void AnUnknownGroupOnlyLogsAnErrorAndTheQueueGoesOn()
	{
		EntityManager manager = Manager();
		Listener receiver = Entity(manager, 1);
		using Logs logs = new Logs();

		// No entity is in group 99: dispatching to it logs an error naming _99_ and throws
		// nothing, and the 0.3 s message to group 1 still arrives.
		manager.DispatchMessage(0.1f, null, 99, 1);
		manager.DispatchMessage(0.3f, null, 1, 2);
		Host.Run(0.5f);

		Assert.Contains(logs, l => l.StartsWith("Error: ") && l.Contains("_99_"));
		Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
		Assert.Equal(new[] { 2 }, receiver.got);
		Assert.Empty(manager.mL_MSG_QUEUE);
	}

	// ---- pools ----

	[Fact]
	public void APoolHandsOutAnObjectWhereAskedAndTakesItBack()
	{
		EntityManager manager = Manager(("Trap", 1));
		Prefab_Pool pool = manager.Pools["Trap"];

		// The spawned object is active, placed at the asked position and kept under its pool's
		// parent.
		GameObject trap = pool.Spawn(new Vector3(1f, 2f, 0f), Quaternion.identity);
		Assert.True(trap.activeSelf);
		Assert.Equal(new Vector3(1f, 2f, 0f), trap.transform.position);
		Assert.Same(pool.GetPoolParent().transform, trap.transform.parent);

		// Despawning deactivates the object, and the next Spawn hands the same object back.
		pool.Despawn(trap);
		Assert.False(trap.activeSelf);
		Assert.Same(trap, pool.Spawn());
	}

	[Fact]
	public void PoolsAreNamedFromTheirKeyAndBadNamesAreRejected()
	{
		using Logs logs = new Logs();
		// The pool with an empty name is rejected with a log line, and the second pool named X,
		// made by CreatePrefabPool, is rejected too, so the first prefab stays.
		EntityManager manager = Manager(("X", 2), ("", 1));
		GameObject first = manager.Pools["X"].GetPrefab();

		manager.CreatePrefabPool(new GameObject("Other"), 3, "X");

		Assert.Equal(new[] { "X" }, manager.Pools.Keys);
		Prefab_Pool pool = manager.Pools["X"];
		Assert.Same(first, pool.GetPrefab());
		Transform parent = pool.GetPoolParent().transform;
		// The pool's parent, Pool_X, hangs under the manager and holds the 2 preloaded copies,
		// named X(Clone)_0 and X(Clone)_1 and left inactive.
		Assert.Equal("Pool_X", parent.name);
		Assert.Same(manager.transform, parent.parent);
		Assert.Equal(2, parent.childCount);
		Assert.Equal("X(Clone)_0", parent.GetChild(0).name);
		Assert.Equal("X(Clone)_1", parent.GetChild(1).name);
		Assert.False(parent.GetChild(0).gameObject.activeSelf);
		Assert.Contains("Log: The pool name is empty or null", logs);
		Assert.Contains("Log: The pool name: X already exist", logs);
	}

	[Fact]
	public void AnEmptyPoolGrowsOnSpawnAndDespawnAllPoolsPutsEverythingAway()
	{
		EntityManager manager = Manager(("X", 1), ("Y", 1));
		Prefab_Pool pool = manager.Pools["X"];

		// X preloads 1 copy, so the second Spawn makes a new one, X(Clone)_1, which is already
		// active.
		GameObject a = pool.Spawn();
		GameObject b = pool.Spawn();
		GameObject y = manager.Pools["Y"].Spawn();
		Assert.NotSame(a, b);
		Assert.Equal("X(Clone)_1", b.name);
		Assert.True(b.activeSelf);

		// DespawnAllPools deactivates what every pool handed out, X's and Y's alike.
		manager.DespawnAllPools();
		Assert.False(a.activeSelf);
		Assert.False(b.activeSelf);
		Assert.False(y.activeSelf);
		// Spawning twice again reuses the two copies, so the pool parent still holds 2.
		pool.Spawn();
		pool.Spawn();
		Assert.Equal(2, pool.GetPoolParent().transform.childCount);
	}

	// ---- FSM ----

	[Fact]
	public void AnFsmRunsItsStateFromItsOwnersUpdateAndChangesState()
	{
		Host.Clear();
		List<string> log = new List<string>();
		Step idle = new Step(1, log), walk = new Step(2, log);
		FsmOwner owner = new GameObject("Owner").AddComponent<FsmOwner>();
		owner.fsm = new FSM(idle);
		owner.fsm.AddState(walk);
		Host.Start();
		// Execute has run 31 frames of 1/30 s, 1 + 1/30 s in all, by the time Host.Start and a 1 s
		// run are done.
		Host.Run(1f);

		Assert.Equal(1f + 1f / 30f, idle.executed, 3);
		// After the change and one frame, the log ends with the old state's exit, the new state's
		// enter and its first run, and LAST_STATE keeps 1.
		owner.fsm.ChangeState(2);
		Host.Frame();

		Assert.Equal(2, owner.fsm.ACTUAL_STATE);
		Assert.Equal(1, owner.fsm.LAST_STATE);
		Assert.Equal(new[] { "exit 1", "enter 2", "run 2" }, log.GetRange(log.Count - 3, 3));

		// Walk had run one frame, 1/30 s, before Release; the frame after Release adds nothing.
		owner.fsm.Release();
		Host.Frame();
		Assert.Equal(1f / 30f, walk.executed, 3);
	}

	[Fact]
	public void FsmIgnoresAnUnknownIdAndReturnToLastStateSwapsBack()
	{
		List<string> log = new List<string>();
		FSM fsm = new FSM();
		// An FSM with no state takes an update without logging anything.
		fsm.CustomUpdate(0.1f);
		Assert.Empty(log);
		Step a = new Step(1, log), b = new Step(2, log);
		fsm.AddState(a);
		fsm.AddState(b);
		fsm.StartFSM(a);
		fsm.ChangeState(2);
		log.Clear();

		// Id 9 was never added, so there is no exit or enter and state 2 stays.
		fsm.ChangeState(9);
		Assert.Empty(log);
		Assert.Equal(2, fsm.ACTUAL_STATE);

		// Going back swaps the two ids: 2 to 1 with LAST_STATE 2, then back to 2 with LAST_STATE
		// 1.
		fsm.ReturnToLastState();
		Assert.Equal(new[] { "exit 2", "enter 1" }, log);
		Assert.Equal(2, fsm.LAST_STATE);
		fsm.ReturnToLastState();
		// Only b, the state active at the update, gets the 0.25 s; a never ran an update.
		fsm.CustomUpdate(0.25f);

		Assert.Equal(2, fsm.ACTUAL_STATE);
		Assert.Equal(1, fsm.LAST_STATE);
		Assert.Equal(0.25f, b.executed);
		Assert.Equal(0f, a.executed);
	}

	// ---- Blur ----

	static Blur BlurredSprite(out SpriteRenderer sprite, float step)
	{
		Host.Clear();
		sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
		sprite.sortingOrder = 5;
		sprite.color = new Color(1f, 0.5f, 0f, 1f);
		Blur blur = sprite.gameObject.AddComponent<Blur>();
		// The Mover shifts the sprite by step along x each frame; a step of 0 keeps it still.
		sprite.gameObject.AddComponent<Mover>().step = step;
		Host.Start();
		return blur;
	}

	[Fact]
	public void BlurMakesFadingCopiesBehindTheSprite()
	{
		Blur blur = BlurredSprite(out SpriteRenderer sprite, 0f);

		// There are two copies: alpha 170/255 and 85/255, sorting orders 4 and 3 below the
		// sprite's 5, and the sprite's green kept; both are disabled until activated and parented
		// to the sprite.
		Assert.Equal(2, blur.blurPass.Count);
		Assert.Equal(170f / 255f, blur.blurPass[0].color.a, 4);
		Assert.Equal(85f / 255f, blur.blurPass[1].color.a, 4);
		Assert.Equal(0.5f, blur.blurPass[1].color.g);
		Assert.Equal(4, blur.blurPass[0].sortingOrder);
		Assert.Equal(3, blur.blurPass[1].sortingOrder);
		Assert.All(blur.blurPass, copy => Assert.False(copy.enabled));
		Assert.All(blur.blurPass, copy => Assert.Same(sprite.transform, copy.transform.parent));
	}

	[Fact]
	public void BlurCopiesTrailTheMovingSpriteUntilDeactivated()
	{
		Blur blur = BlurredSprite(out SpriteRenderer sprite, 0.5f);
		blur.ActivateBlur();
		Host.Run(0.5f);

		Assert.All(blur.blurPass, copy => Assert.True(copy.enabled));
		Vector3 at = sprite.transform.position;
		Vector3 near = blur.blurPass[0].transform.position, far = blur.blurPass[1].transform.position;
		// At 0.5 a frame, the near copy sits one frame's step behind, at.x - 0.5, and the far one
		// further back at the sprite's y.
		Assert.Equal(at.x - 0.5f, near.x, 4);
		Assert.True(far.x < near.x);
		Assert.Equal(at.y, far.y);

		Host.Run(0.5f);
		// The gap holds after another 0.5 s of frames.
		Assert.Equal(sprite.transform.position.x - 0.5f, blur.blurPass[0].transform.position.x, 4);

		blur.DeactivateBlur();
		// 0.2 s after DeactivateBlur, every copy is disabled again.
		Host.Run(0.2f);
		Assert.All(blur.blurPass, copy => Assert.False(copy.enabled));
	}

	// ---- Rotate ----

	[Fact]
	public void RotateSpinsAHundredDegreesASecondAboutY()
	{
		Host.Clear();
		GameObject spinner = new GameObject("Spinner");
		// Starting from (10, 20, 30), 1 s adds 100 to y, and 3 s more make 20 + 400 = 420, wrapped
		// to 60; x and z stay as they were.
		spinner.transform.eulerAngles = new Vector3(10f, 20f, 30f);
		spinner.AddComponent<Rotate>();
		Host.Start();
		float y = spinner.transform.eulerAngles.y;

		Host.Run(1f);
		Assert.Equal(y + 100f, spinner.transform.eulerAngles.y, 2);
		Host.Run(3f);

		Assert.Equal((y + 400f) % 360f, spinner.transform.eulerAngles.y, 2);
		Assert.Equal(10f, spinner.transform.eulerAngles.x);
		Assert.Equal(30f, spinner.transform.eulerAngles.z);
	}

	// ---- Coin ----

	[Fact]
	public void TheFirstCoinOfARunIsTakenOnceForFiveCoinsAndSaved()
	{
		Play.Launch();
		Play.StartRun();
		// Coins are read after StartRun, before any door is taken.
		int coins = Play.Run.mI_Coins;
		Coin coin = Play.Run.worldGenerator.mC_Coins;
		// Three doors pay nothing; the fourth takes the coin for +5 and plays its Taken state.
		for (int room = 0; room < 3; room++)
			Play.TakeRealDoor();
		Assert.Equal(coins, Play.Run.mI_Coins);

		Play.TakeRealDoor();
		Assert.Equal(coins + 5, Play.Run.mI_Coins);
		Assert.Equal("Taken", coin.myAnimator.CurrentState);
		// Two more seconds add nothing, the total is saved, and the coin's object is left at y 50.
		Play.Do("wait 2");

		Assert.Equal(coins + 5, Play.Run.mI_Coins);
		Assert.Equal(coins + 5, Play.Saved("Playerinfo")["Coins"].GetInt32());
		Assert.Equal(50f, coin.transform.position.y);
	}

	// ---- ReporterGUI ----

	[Fact]
	public void ReporterGUIDrawsTheReportersLinesEachOnGUI()
	{
		Host.Clear();
		GameObject console = new GameObject("Reporter");
		Reporter reporter = console.AddComponent<Reporter>();
		console.AddComponent<ReporterGUI>();
		Host.Start();
		// The count is read after Host.Start so that only the lines logged below are counted.
		int before = reporter.drawnLines;

		Debug.Log("one");
		Debug.LogWarning("two");
		Host.Frame();
		// Two logged lines and a frame add 2; one more line and a frame make 3 in all, not 2 + 3,
		// so lines drawn before are not added again.
		Assert.Equal(before + 2, reporter.drawnLines);
		Debug.LogError("three");
		Host.Frame();

		Assert.Equal(before + 3, reporter.drawnLines);
	}
}
