/*
 * Tests framework pieces in a test host: DragObject touch handling, Entity animation-completion
 * events, StagePerformer stage switching, and UserData values across an engine reset. Most tests
 * load a PBase page first, so that a UI Root exists to hang new objects on, then drive touches and
 * game time through t.Host. The StagePerformer test needs no host, because it steps the performer
 * by hand with fixed deltas.
 */
using UnityEngine;
using TORVILOR;
using Xunit;

public class FrameworkTests
{
	/// <summary>
	/// Needs a loaded scene that has a UI Root object, so call it only after t.Load&lt;PBase&gt;().
	/// </summary>
	static DragObject MakeDraggable(string name)
	{
		GameObject go = new GameObject(name);
		WJUtils.AddChild(GameObject.Find("UI Root"), go, true);
		go.AddComponent<UIWidget>();
		return go.AddComponent<DragObject>();
	}

	[Fact]
	public void ADraggedObjectFollowsTheFingerAndGoesBackWhileATapIsAClick()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			DragObject drag = MakeDraggable("Tool");
			int clicks = 0, back = 0, moveBegins = 0;
			drag.OnClick += s => { clicks++; return false; };
			drag.OnGoBack += s => { back++; return false; };
			drag.OnMoveBegin += s => { moveBegins++; return false; };
			// Steps one frame so the new components start up before the first press.
			t.Host.Step();

			t.Host.Press("Tool");
			t.Host.Move(60, 0);
			// After one 60-unit move the object sits about 60 units right of where it began, so it
			// follows the finger one to one. The 59 to 61 range allows for float error.
			Assert.InRange(drag.transform.localPosition.x, 59f, 61f);
			t.Host.Move(60, 0);
			t.Host.Release();
			t.Host.Wait(0.5f);
			Assert.Equal(1, moveBegins);
			Assert.Equal(0, clicks);
			Assert.Equal(1, back);
			// A drag gives one OnMoveBegin, no OnClick and one OnGoBack. Half a second after
			// release the object is back at x 0, within half a unit.
			Assert.InRange(drag.transform.localPosition.x, -0.5f, 0.5f);

			// A touch with no movement is a click.
			t.Host.Tap("Tool");
			Assert.Equal(1, clicks);
		}
	}

	[Fact]
	public void AButtonLikeDragObjectStaysAndRemovingTheFocusDropsTheRestOfTheTouch()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			DragObject drag = MakeDraggable("Button");
			// With dragging off, the object reports moves but never leaves the origin, as the zero
			// position below shows.
			drag.CanDragMove = false;
			int moves = 0, ends = 0;
			// The second OnMoving call drops the focus. The third step of the three-step drag and
			// the release therefore reach no handler, leaving two moves and no OnTouchEnd.
			drag.OnMoving += (s, d) => { moves++; if (moves == 2) s.RemoveEventFocus(); return false; };
			drag.OnTouchEnd += s => { ends++; return false; };
			t.Host.Step();

			t.Host.Drag("Button", 0, 90, 3);
			Assert.Equal(2, moves);
			Assert.Equal(0, ends);
			Assert.Equal(Vector3.zero, drag.transform.localPosition);

			// A disabled DragObject takes no touches.
			drag.enabled = false;
			t.Host.Tap("Button");
			Assert.Equal(0, ends);
		}
	}

	[Fact]
	public void AnEntityTellsEachLoopOfItsClipAtTheEventTime()
	{
		using (TestHost t = new TestHost())
		{
			t.Load<PBase>();
			Entity e = WJUtils.InstantiatePrefab("Entities/Characters/Prefab/CH_Princess").AddComponent<Entity>();
			int loops = 0, plain = 0;
			string last = null;
			e.OnAnimationCompletedWithName += (name, sender, times) => { last = name; loops = times; };
			e.OnAnimationCompleted += () => plain++;
			// The counts are read at 0.4, 0.6 and 1.6 s after this call and must be 0, 1 and 2.
			// The plain event fires alongside the named one on each loop.
			e.PlayAnimation("Idle_02", WrapMode.Loop, 0.3f, 0.5f);
			t.Host.Wait(0.4f);
			Assert.Equal(0, loops);
			t.Host.Wait(0.2f);
			Assert.Equal(1, loops);
			t.Host.Wait(1.0f);
			Assert.Equal(2, loops);
			Assert.Equal(2, plain);
			Assert.True(e.IsPlaying("Idle_02"));

			// A clip played once is told once and then stops.
			e.PlayAnimation("Open", 0.1f, 0.9f);
			// The plain count rises to 3 while the named event reports 1, so its times argument
			// counts loops of the current clip, not all completions.
			t.Host.Wait(2f);
			Assert.Equal(3, plain);
			Assert.Equal("Open", last);
			Assert.Equal(1, loops);
			Assert.False(e.IsPlaying("Open"));
		}
	}

	[Fact]
	public void AStagePerformerSwitchesOnItsNextUpdate()
	{
		string log = "";
		StagePerformer p = new StagePerformer();
		p.Add("A", s => log += "enterA ", s => log += "A" + s.LoopTimes + " ", s => log += "exitA ");
		p.Add("B", s => log += "enterB ", s => log += "B" + s.LoopTimes + " ", null);
		// SetNextStage only queues the stage. The current stage stays empty until the next Update
		// enters A and ticks it once, giving "enterA A1".
		p.SetNextStage("A");
		Assert.Equal("", p.GetCurStage());
		p.Update(0.1f);
		p.Update(0.1f);
		// Queuing B leaves A current, with 0.2 s of tick time, until the next Update. That Update
		// exits A, enters B and ticks B once.
		p.SetNextStage("B");
		Assert.Equal("A", p.GetCurStage());
		Assert.Equal(0.2f, p.GetCurStageInstance().TickTime, 3);
		p.Update(0.1f);
		Assert.Equal("enterA A1 A2 exitA enterB B1 ", log);
		Assert.Equal("B", p.GetCurStageInstance().Name);
	}

	[Fact]
	public void UserDataKeepsEachValueWithItsType()
	{
		using (TestHost t = new TestHost())
		{
			UserData data = Singleton<UserData>.Instance;
			data.SetValue("[Dress]_1001_Hat", "Hat:1003");
			data.SetValue("[DressHue]_1001_Hat_Hat:1003", 30);
			data.SetValue("[IsNeedHint]", false);
			// Values set through UserData must come back with their own types after Engine.Reset
			// with the host's data directory. A key never set gives back the default passed in.
			Engine.Reset(t.DataDir);
			Assert.Equal("Hat:1003", (string)data.GetValue("[Dress]_1001_Hat", ""));
			Assert.Equal(30, (int)data.GetValue("[DressHue]_1001_Hat_Hat:1003", -1));
			Assert.False((bool)data.GetValue("[IsNeedHint]", true));
			Assert.Equal(-1, (int)data.GetValue("[DressHue]_1001_Cloth_x", -1));
		}
	}
}
