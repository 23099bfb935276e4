/*
 * Runs the Cydelor and Bezier types without booting the game. The tests cover outlines,
 * triangulation, 2D geometry, mesh flipping, polynomials, buffers, multi-value collections, a
 * timer, input listeners, triggers and module switching. Tests that need objects or frames first
 * clear the scene with World.Empty and then advance time with World.Wait. Vector results go
 * through Near, which allows a difference of 1e-4.
 */
using System.Collections.Generic;
using System.Linq;
using Bezier;
using Cydelor;
using Cydelor.Collections;
using Cydelor.ControlSystem;
using Cydelor.DataStructures;
using Cydelor.Math;
using Cydelor.Polygons;
using Cydelor.Polygons.Data;
using Cydelor.TriggerSystem;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Runner.Tests
{
	/// <summary> Cydelor and Bezier, called as the code calls them, on answers worked out by hand. </summary>
	public class LibraryTests
	{
		/// <summary>
		/// Vector2 results passed here are widened to Vector3 with z = 0, so the same check serves
		/// both.
		/// </summary>
		private static void Near(Vector3 expected, Vector3 actual) =>
			Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, got {actual}");

		/// <summary>
		/// Six vertices on y = 0: the corners of a 4 by 4 square, a collinear point at (2, 0, 0) on
		/// its first edge, and the start repeated at the end.
		/// </summary>
		private static VertexList Square(params Vector3[] extra)
		{
			var list = new VertexList();
			foreach (var p in new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 0, 4), new Vector3(0, 0, 4), new Vector3(0, 0, 0) })
				list.Add(new Vertex(p, 0, 3, true));
			return list;
		}

		[Fact]
		public void OutlineClosesSimplifiesAndExtrudesCorners()
		{
			// Simplifying drops the repeated end and the collinear point, which leaves 4 corners.
			// Extruding the origin corner by 1 along both edge normals gives (1, 0, 1).
			Outline simplified = Square().CreateOutline(true);
			Assert.Equal(4, simplified.vertexCount);
			Corner corner = simplified.GetCorner(0);
			Near(new Vector3(0, 0, 1), corner.toPrevious);
			Near(new Vector3(1, 0, 0), corner.toNext);
			Near(new Vector3(1, 0, 1), simplified.GetCornerExtruded(0, 1f).position);
			// Index -1 wraps round to the last corner.
			Near(new Vector3(0, 0, 4), simplified.GetPosition(-1));

			// Without simplification only the repeated end goes, so 5 vertices remain and index 1
			// is the midpoint (2, 0, 0).
			Outline full = Square().CreateOutline(false);
			Assert.Equal(5, full.vertexCount);
			// A straight corner is pushed along its next edge's normal only.
			Near(new Vector3(2, 0, 1), full.GetCornerExtruded(1, 1f).position);
		}

		[Fact]
		public void PolygonSolverSplitsASquareAlongOneDiagonal()
		{
			// The two triangles share the diagonal from vertex 0 to vertex 2.
			var solver = new PolygonSolver(new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 4), new Vector3(4, 0, 4), new Vector3(4, 0, 0) });
			solver.Solve();
			Assert.Equal(new[] { (0, 1, 2), (0, 2, 3) }, solver.tris.Select(t => (t.a, t.b, t.c)));
		}

		[Fact]
		public void GeometryHelperIntersectsAndOrders()
		{
			// The x axis meets the line through (2, 0, -1) along z at x = 2, while parallel lines
			// throw ArithmeticException.
			Near(new Vector3(2, 0, 0), GeometryHelper.GetIntersection2D(Vector3.zero, Vector3.right, new Vector3(2, 0, -1), Vector3.forward));
			Assert.Throws<System.ArithmeticException>(() => GeometryHelper.GetIntersection2D(Vector3.zero, Vector3.right, Vector3.forward, Vector3.right));
			// The diagonals of a 2 by 2 square cross, but segments that only touch at the end
			// point (2, 0, 0) do not count as intersecting.
			Assert.True(GeometryHelper.DoSegmentsIntersect(new Vector3(0, 0, 0), new Vector3(2, 0, 2), new Vector3(0, 0, 2), new Vector3(2, 0, 0)));
			Assert.False(GeometryHelper.DoSegmentsIntersect(new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 2)));
			Assert.True(GeometryHelper.AreClockwise(Vector3.zero, Vector3.forward, new Vector3(1, 0, 1), Vector3.up));
			// (1, 0, 1) lies in the quarter turn from right to forward, and -right does not.
			Assert.True(GeometryHelper.IsBetween(new Vector3(1, 0, 1), Vector3.right, Vector3.forward));
			Assert.False(GeometryHelper.IsBetween(-Vector3.right, Vector3.right, Vector3.forward));
			// Counter clockwise from forward to right is three quarters of a turn.
			Assert.True(GeometryHelper.IsBetween(-Vector3.right, Vector3.forward, Vector3.right));
			// Swapping the bounds tests the other arc, so (1, 0, 1) is now outside.
			Assert.False(GeometryHelper.IsBetween(new Vector3(1, 0, 1), Vector3.forward, Vector3.right));
		}

		[Fact]
		public void Rect3DFlattensAWallIntoItsPlane()
		{
			// The wall lies in the plane x = 1, runs from z 1 to 4 and is 2 high, so it flattens
			// to a 3 by 2 rectangle: distance along the wall becomes x and height becomes y.
			var wall = new Rect3D(new Vector3(1, 0, 1), new Vector3(1, 2, 1), new Vector3(1, 0, 4), new Vector3(1, 2, 4));
			Rect2D flat = wall.To2D();
			Near(Vector3.zero, flat.lowA);
			Near(new Vector3(0, 2), flat.highA);
			Near(new Vector3(3, 0), flat.lowB);
			Near(new Vector3(3, 2), flat.highB);
		}

		[Fact]
		public void MeshFlipReversesWindingNormalsAndUVs()
		{
			var mesh = new Mesh
			{
				vertices = new[] { Vector3.zero, Vector3.right, Vector3.up },
				normals = new[] { Vector3.forward, Vector3.forward, Vector3.forward },
				uv = new[] { new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
				triangles = new[] { 0, 1, 2 },
			};
			// Flip returns a new mesh and leaves the source's triangles as they were. It swaps the
			// last two indices of each triangle, negates the normals and negates u, so uv (1, 0)
			// becomes (-1, 0).
			Mesh flipped = mesh.Flip();
			Assert.Equal(new[] { 0, 2, 1 }, flipped.triangles);
			Assert.All(flipped.normals, n => Near(Vector3.back, n));
			Near(new Vector3(-1, 0), flipped.uv[0]);
			Assert.Equal(new[] { 0, 1, 2 }, mesh.triangles);
		}

		[Fact]
		public void PolynomialEvaluatesFromHighestPowerDown()
		{
			// Coefficients are given from the highest power: 2x² + 3x + 1 at x = 2 gives 8 + 6 + 1
			// = 15. The indexer takes a power, so p[2] is 2.
			var p = new Polynomial(2, 3, 1);
			Assert.Equal(15f, p.Evaluate(2), 4);
			Assert.Equal(2, p.Degree);
			Assert.Equal(2f, p[2]);
		}

		[Fact]
		public void TimeBufferPopsRecoversAndDropsTheOldest()
		{
			// Capacity 3, so pushing d drops a. Pop takes the newest. Recover returns c, the last
			// popped value, and the later push of e leaves nothing to recover. After e, c and b
			// are popped, the buffer is empty and Pop throws.
			var buffer = new TimeBuffer<char>(3);
			buffer.Push('a');
			buffer.Push('b');
			buffer.Push('c');
			buffer.Push('d');
			Assert.True(buffer.IsFull);
			Assert.Equal('d', buffer.Pop());
			Assert.Equal('c', buffer.Pop());
			Assert.Equal('c', buffer.Recover());
			buffer.Push('e');
			Assert.Throws<System.InvalidOperationException>(() => buffer.Recover());
			Assert.Equal('e', buffer.Pop());
			Assert.Equal('c', buffer.Pop());
			Assert.Equal('b', buffer.Pop());
			Assert.Throws<System.InvalidOperationException>(() => buffer.Pop());
		}

		[Fact]
		public void MultiDictionaryAndCrossTableHoldSeveralValuesPerKey()
		{
			// Values keep insertion order across keys. Removing a key's only value removes the
			// key, and enumeration gives one pair per value.
			var dictionary = new MultiDictionary<string, int>();
			dictionary.Add("a", 1);
			dictionary.Add("a", 2);
			dictionary.Add("b", 3);
			Assert.Equal(new[] { 1, 2 }, dictionary["a"]);
			Assert.Equal(new[] { 1, 2, 3 }, dictionary.Values);
			dictionary.Remove("b", 3);
			Assert.False(dictionary.ContainsKey("b"));
			Assert.Equal(new[] { new KeyValuePair<string, int>("a", 1), new KeyValuePair<string, int>("a", 2) }, dictionary);

			// The table is built with row 1 and column 'x' but holds no entry for that pair until
			// a value is added. Both values under the pair are kept in order, and ContainsFull
			// matches row, column and value together.
			var table = new CrossTable<int, char, string>(new[] { 1 }, new[] { 'x' });
			Assert.False(table.ContainsKey(1, 'x'));
			table.Add(1, 'x', "one");
			table.Add(1, 'x', "uno");
			Assert.True(table.ContainsFull(1, 'x', "uno"));
			Assert.False(table.ContainsFull(2, 'x', "uno"));
			Assert.Equal(new[] { "one", "uno" }, table[1, 'x']);
		}

		[Fact]
		public void ConfirmTimerIsReadyOnlyAfterItsDuration()
		{
			World.Empty();
			// The timer only runs once SetAcceptTimeAuto starts it. It is not ready at 0.4 s of
			// its 0.5 s, it is ready by 0.6 s, and Clear resets both flags.
			var timer = new ConfirmTimer(0.5f);
			Assert.False(timer.Ready);
			timer.SetAcceptTimeAuto();
			Assert.True(timer.ConfirmPending);
			World.Wait(0.4f);
			Assert.False(timer.Ready);
			World.Wait(0.2f);
			Assert.True(timer.Ready);
			timer.Clear();
			Assert.False(timer.Ready);
			Assert.False(timer.ConfirmPending);
		}

		[Fact]
		public void CubicBezierSamplesFromStartToEnd()
		{
			var group = new ControlPointGroup2D(new ControlPoint2D(new Vector2(0, 0), new Vector2(1, 0)), new ControlPoint2D(new Vector2(3, 3), new Vector2(0, 1)));
			// Three steps sample t = 0, 0.5 and 1. Each pair holds a position and a tangent: p1 =
			// (0, 0) + (1, 0), and p2 = (3, 3) - (0, 1).
			Curve2D curve = CubicBezier.Bezier(group, 3);
			Near(Vector3.zero, curve.points[0]);
			// At t = 0.5: (p0 + 3 p1 + 3 p2 + p3) / 8 with p1 (1, 0) and p2 (3, 2).
			Near(new Vector3(1.875f, 1.125f), curve.points[1]);
			Near(new Vector3(3, 3), curve.points[2]);
			// Without a step count, defaultStepCount points are produced.
			Assert.Equal(CubicBezier.defaultStepCount, CubicBezier.Bezier(group).points.Length);

			// This form yields one point for each t it is given, here 1 and then 0, and stops when
			// they run out.
			IEnumerator<Vector2> lazy = CubicBezier.Bezier(group, 0, new List<float> { 1f, 0f }.GetEnumerator());
			Assert.True(lazy.MoveNext());
			Near(new Vector3(3, 3), lazy.Current);
			Assert.True(lazy.MoveNext());
			Assert.False(lazy.MoveNext());

			var group3D = new ControlPointGroup(new ControlPoint(Vector3.zero, Vector3.up), new ControlPoint(new Vector3(0, 2, 2), new Vector3(0, 0, 1)));
			// Here p1 = (0, 1, 0) and p2 = (0, 2, 1). At t = 0.5, y = (3 + 6 + 2) / 8 = 1.375 and
			// z = (3 + 2) / 8 = 0.625.
			Near(new Vector3(0, 1.375f, 0.625f), CubicBezier.GetPoint(group3D, 0.5f));
		}

		private class Counter : MonoBehaviour
		{
			public int count;
			public void Count() => count++;
		}

		/// <summary>
		/// Puts a listener of the given type on its own object and wires a fresh UnityEvent to the
		/// counter's Count.
		/// </summary>
		private static T Listener<T>(Counter counter) where T : InputListener
		{
			var listener = new GameObject("Listener").AddComponent<T>();
			listener.actions = new UnityEvent();
			listener.actions.AddListener(counter.Count);
			return listener;
		}

		[Fact]
		public void InputListenersFireOnTheirKeysAndAxes()
		{
			World.Empty();
			var downs = new GameObject("Downs").AddComponent<Counter>();
			var helds = new GameObject("Helds").AddComponent<Counter>();
			var axes = new GameObject("Axes").AddComponent<Counter>();
			// The first listener fires when Space goes down. The second, set to KeyAction.Pressed,
			// fires on each frame the key is held. The axis listener has testPositive false, so
			// only negative values fire it.
			Listener<KeyListener>(downs).keyCode = KeyCode.Space;
			var held = Listener<KeyListener>(helds);
			held.keyCode = KeyCode.Space;
			held.keyAction = KeyAction.Pressed;
			var axis = Listener<AxisListener>(axes);
			axis.axisName = "Horizontal";
			axis.testPositive = false;
			var target = new GameObject("Target");
			var keystroke = new GameObject("Keystroke").AddComponent<KeystrokeListener>();
			keystroke.signalButton = KeyCode.Space;
			keystroke.target = target;

			// After the first wait the keystroke target is inactive, and it stays active only
			// while Space is held.
			World.Wait(0.05f);
			Assert.False(target.activeSelf);
			Input.SetKey(KeyCode.Space, true);
			World.Wait(0.05f);
			Assert.Equal(1, downs.count);
			// Over the same wait the down listener fires once and the held listener fires three
			// times, once per frame.
			Assert.Equal(3, helds.count);
			Assert.True(target.activeSelf);
			Input.SetKey(KeyCode.Space, false);
			Input.SetAxis("Horizontal", 0.5f);
			World.Wait(0.05f);
			Assert.False(target.activeSelf);
			// A positive axis value does not fire the negative test, while -0.5 fires it on each
			// of three frames.
			Assert.Equal(0, axes.count);
			Input.SetAxis("Horizontal", -0.5f);
			World.Wait(0.05f);
			Assert.Equal(3, axes.count);
		}

		private class Receiver : MonoBehaviour, ITriggerable
		{
			public readonly List<TriggerEventArgs> received = new List<TriggerEventArgs>();
			/// <summary>
			/// Keeps each event's arguments, cast to TriggerEventArgs, so the test can inspect
			/// them.
			/// </summary>
			public void HandleTriggered(object sender, System.EventArgs e) => received.Add((TriggerEventArgs)e);
		}

		[Fact]
		public void TriggerForwardsAnEntryToItsParentsTriggerable()
		{
			World.Empty();
			var parent = new GameObject("Gem");
			var receiver = parent.AddComponent<Receiver>();
			// The zone sits on the trigger layer under the parent that holds the Receiver, and the
			// mover is on the player layer.
			var zone = new GameObject("Zone") { layer = CONSTANT.LAYER_TRIGGER };
			zone.transform.SetParent(parent.transform);
			zone.AddComponent<BoxCollider>().isTrigger = true;
			zone.AddComponent<Trigger>();
			var mover = new GameObject("Mover") { layer = CONSTANT.LAYER_PLAYER };
			mover.transform.position = new Vector3(0, 0, -3);
			var controller = mover.AddComponent<CharacterController>();

			// From z = -3, a 1 unit move keeps the controller clear of the unit box at the origin.
			// The next moves carry it inside, which gives exactly one Enter event naming the mover
			// and the zone.
			controller.Move(new Vector3(0, 0, 1));
			Assert.Empty(receiver.received);
			controller.Move(new Vector3(0, 0, 2));
			controller.Move(new Vector3(0, 0, 0.1f));
			TriggerEventArgs e = Assert.Single(receiver.received);
			Assert.Same(mover, e.Triggerer);
			Assert.Same(zone, e.Triggeree);
			Assert.Equal(TriggerPhase.Enter, e.Phase);
		}

		[Fact]
		public void MasterModuleControllerKeepsOneModuleActive()
		{
			World.Empty();
			var gameObject = new GameObject("Modules");
			var first = gameObject.AddComponent<Module>();
			var second = gameObject.AddComponent<Module>();
			var controller = gameObject.AddComponent<MasterModuleController>();
			// The list may hold a null slot. Selecting index 1, that null slot, leaves the
			// previous module active, and Length still counts it.
			controller.modules = new[] { first, null, second };
			controller.Initialize();
			controller.SetActiveModule(0);
			Assert.Same(first, controller.activeModule);
			// Activating another module disables the one that was active.
			controller.SetActiveModule(2);
			Assert.False(first.enabled);
			Assert.True(second.enabled);
			controller.SetActiveModule(1);
			Assert.Same(second, controller.activeModule);
			Assert.Equal(3, controller.Length);
		}
	}
}
