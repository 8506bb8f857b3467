/*
 * Drives the FUI widgets, label, layout, sprites and camera through the TestWorld helpers, then
 * checks colors, transforms, mesh data and handler calls. Each test builds its own objects in a
 * world that the constructor resets, so no state carries from one test to the next. Pointer input
 * goes through W.Down, W.Move, W.Up and W.Tap. Time passes only through EngineLoop.Run or
 * EngineLoop.Step, and that is when animations advance and sprite meshes are rebuilt. Handlers
 * made by W.Handler record each value they receive in the probe's Got list, which the assertions
 * compare in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using W = TestWorld;

public class FuiTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the reset and the fresh camera run before
	/// every test; the camera test reads Camera.main from here.
	/// </summary>
	public FuiTests() { W.Reset(); W.Camera(); }

	static Vector3 P(float x, float y) => new Vector3(x, y, 0);

	[Fact]
	public void ButtonTintsWhilePressedClicksOnReleaseOverItOnlyAndNotWhenDisabled()
	{
		var b = W.Widget<FUIButton>(P(0, 0));
		b._Sprite = W.Sprite<FUISolidSprite>(b.transform);
		b._PressColor = Color.black;
		b._OnClick = W.Handler(out var probe);
		// The press alone tints the sprite to _PressColor; the click waits for the release.
		W.Down(P(0, 0));
		Assert.Equal(Color.black, b._Sprite._Color);
		W.Up();
		Assert.Equal(Color.white, b._Sprite._Color);
		Assert.Equal(new object[] { "hit" }, probe.Got);
		W.Down(P(0, 0));
		// Dragging 200 units off the button before release cancels both the tint and the click, so
		// the count stays at one.
		W.Move(P(0, 0), P(200, 0), 2);
		Assert.Equal(Color.white, b._Sprite._Color);
		W.Up();
		Assert.Single(probe.Got);
		// _DisabledColor is set before SetEnabled(false), so the disabled tint can be read right
		// after; the tap that follows is ignored.
		b._DisabledColor = Color.clear;
		b.SetEnabled(false);
		W.Tap(P(0, 0));
		Assert.Single(probe.Got);
		Assert.Equal(Color.clear, b._Sprite._Color);
	}

	[Fact]
	public void CheckboxTogglesSwapsSpritesAndSendsState()
	{
		var c = W.Widget<FUICheckbox>(P(0, 0));
		c._Sprite = W.Sprite<FUISolidSprite>(c.transform);
		c._CheckSprite = W.Sprite<FUISolidSprite>(c.transform);
		c._OnCheckedChanged = W.Handler(out var probe);
		// Each tap flips _Checked, shows the check sprite in place of the plain one or back again,
		// and sends the new state: true, then false.
		W.Tap(P(0, 0));
		Assert.True(c._Checked && c._CheckSprite.gameObject.activeSelf && !c._Sprite.gameObject.activeSelf);
		W.Tap(P(0, 0));
		Assert.False(c._Checked || c._CheckSprite.gameObject.activeSelf || !c._Sprite.gameObject.activeSelf);
		Assert.Equal(new object[] { true, false }, probe.Got);
	}

	/// <summary>
	/// Builds a slide switch at the origin with its two backgrounds and knob, and returns the probe
	/// fed by its change handler.
	/// </summary>
	static CSlideButton Slide(out W.Probe probe)
	{
		var s = W.Widget<CSlideButton>(P(0, 0));
		s._OnBackground = W.Sprite<FUISolidSprite>(s.transform);
		s._OffBackground = W.Sprite<FUISolidSprite>(s.transform);
		s._Slider = W.Sprite<FUISolidSprite>(s.transform);
		s._OnCheckedChanged = W.Handler(out probe);
		return s;
	}

	[Fact]
	public void SlideSwitchTapAnimatesOnThenFiresTrue()
	{
		var s = Slide(out var probe);
		W.Tap(P(0, 0));
		// The tap only starts the slide, so nothing is sent yet; 0.25 seconds of engine time let
		// the animation end with the knob at the on end, x = 20, and only then is true sent.
		Assert.Empty(probe.Got);
		EngineLoop.Run(0.25f);
		Assert.Equal(20, s._Slider.transform.localPosition.x, 3);
		Assert.False(s._OffBackground.gameObject.activeSelf);
		Assert.Equal(new object[] { true }, probe.Got);
	}

	[Fact]
	public void SlideSwitchDragMovesKnobWithoutClickAndSettlesToNearerEnd()
	{
		var s = Slide(out var probe);
		W.Down(P(0, 0));
		// The knob follows the drag: after 40 units of pointer travel it has moved from the off
		// end to -8, and a drag sends no click.
		W.Move(P(0, 0), P(40, 0), 4);
		Assert.Equal(-8, s._Slider.transform.localPosition.x, 3);
		// On release the knob settles to the nearer end: -8 is 12 from -20 and 28 from 20, so it
		// returns off and sends false.
		W.Up();
		EngineLoop.Run(0.25f);
		Assert.Equal(-20, s._Slider.transform.localPosition.x, 3);
		Assert.Equal(new object[] { false }, probe.Got);
	}

	[Fact]
	public void ScrollViewFollowsDragWithResistanceCoastsAndSpringsBackIntoRange()
	{
		// A 600 by 600 view that scrolls vertically over a content range of 0 to 100.
		var v = W.Widget<CScrollview>(P(0, 0), 600, 600);
		v._Direction = CScrollWidget.EDirection.VERTICAL;
		v._Range = new Vector2(0, 100);
		v._MomentumDamping = 5;
		v._SpringStrength = 10;
		W.Down(P(0, 0));
		// Inside the range the view follows the pointer one to one: 60 units of drag move it to
		// 60.
		W.Move(P(0, 0), P(0, 60), 6);
		Assert.Equal(60, v.transform.localPosition.y, 2);
		// Past the range the drag is resisted: of the next 90 units, 40 reach the bound at 100 and
		// the other 50 add only 10, which gives 110.
		W.Move(P(0, 60), P(0, 150), 9);
		Assert.Equal(110, v.transform.localPosition.y, 2);
		W.Up();
		// After release the momentum of the drag carries the view further out, past 115, before
		// the spring takes over.
		EngineLoop.Run(0.05f);
		Assert.True(v.transform.localPosition.y > 115);
		// Three seconds of damping and spring bring the view back to the bound at 100, within half
		// a unit.
		EngineLoop.Run(3);
		Assert.InRange(v.transform.localPosition.y, 99.5f, 100.5f);
	}


	/// <summary>
	/// CLAMP cuts text that overflows _Width and ends it with an ellipsis, and WRAP breaks it at
	/// spaces into lines; with a width of 10 the last case leaves the text as given.
	/// </summary>
	[Theory]
	[InlineData(FUILabel.EMode.CLAMP, 50, "Short", "Short")]
	[InlineData(FUILabel.EMode.WRAP, 50, "Hello wonderful world", "Hello\nwonderful\nworld")]
	[InlineData(FUILabel.EMode.CLAMP, 50, "Hello wonderful world", "Hello w...")]
	[InlineData(FUILabel.EMode.CLAMP, 10, "Hello wonderful world", "Hello wonderful world")]
	public void LabelClampsWithEllipsisOrWraps(FUILabel.EMode mode, float width, string text, string shown)
	{
		var go = new GameObject("Label");
		// The label is set up while its object is inactive, so the text checked is the one the
		// label produces on activation.
		go.SetActive(false);
		var l = go.AddComponent<FUILabel>();
		l._TextMesh = go.AddComponent<TextMesh>();
		l._Mode = mode;
		l._Width = width;
		l._Text = text;
		go.SetActive(true);
		Assert.Equal(shown, l._TextMesh.text);
	}

	[Fact]
	public void LayoutPlacesChildrenAtParentAnchorsAndSkipsHiddenNodes()
	{
		FUILayout N(EAnchor a, float ox, float oy, Rect dim, params FUILayout[] kids)
		{
			var n = W.Make<FUILayout>("Node");
			n._Anchor = a; n._Offset = new Vector2(ox, oy); n._Dimensions = dim; n._Children = kids.ToList();
			return n;
		}
		var b = N(EAnchor.CENTER, 0, 0, new Rect(0, 0, 0, 0));
		var a = N(EAnchor.TOP_RIGHT, 5, 5, new Rect(0, 0, 10, 10), b);
		var c = N(EAnchor.BOTTOM_LEFT, 0, 0, new Rect(0, 0, 0, 0));
		// The root box spans x -50..50 and y -25..25 around the root at (100, 200). So a goes to
		// its top right (150, 225) plus offset (5, 5), which is (155, 230). b goes to the centre
		// of a's 10 by 10 box, (160, 235), and c to the root's bottom left, (50, 175).
		var root = N(EAnchor.CENTER, 0, 0, new Rect(-50, -25, 100, 50), a, c);
		root.transform.position = P(100, 200);
		// Parent links are set before Layout, which places each child against its parent's box.
		root.SetParentsRecursively();
		root.Layout();
		Assert.Equal(P(155, 230), a.transform.position);
		Assert.Equal(P(160, 235), b.transform.position);
		Assert.Equal(P(50, 175), c.transform.position);
		a.gameObject.SetActive(false);
		root.Layout();
		Assert.Equal(P(100, 200), b.transform.position);
	}

	/// <summary>
	/// The sprite's length along the direction grows from _Border at 0 up to _Range. For example,
	/// 0.5 gives 10 + 0.5 × (110 − 10) = 60, and 2 is held at 110. A value of 0 leaves the border
	/// length and hides the sprite. The other side stays 100.
	/// </summary>
	[Theory]
	[InlineData(EProgressBarDirection.HORIZONTAL, 0.5f, 60, 100, true)]
	[InlineData(EProgressBarDirection.VERTICAL, 2f, 100, 110, true)]
	[InlineData(EProgressBarDirection.HORIZONTAL, 0f, 10, 100, false)]
	public void ProgressBarSizesSpriteFromBorderToRangeAndHidesAtZero(EProgressBarDirection dir, float value, float w, float h, bool shown)
	{
		var bar = W.Make<FUIProgressBar>("Bar");
		bar._Sprite = W.Sprite<FUISolidSprite>(bar.transform);
		bar._Direction = dir; bar._Border = 10; bar._Range = 110;
		bar.SetValue(value);
		Assert.Equal((w, h, shown), (bar._Sprite._Width, bar._Sprite._Height, bar._Sprite.gameObject.activeSelf));
	}

	[Theory]
	[InlineData(EAnchor.CENTER, -50, -25)]
	[InlineData(EAnchor.TOP_RIGHT, -100, -50)]
	[InlineData(EAnchor.BOTTOM_LEFT, 0, 0)]
	public void SolidSpriteIsOneQuadOffsetByAnchor(EAnchor anchor, float x, float y)
	{
		var s = W.Sprite<FUISolidSprite>();
		s._Width = 100; s._Height = 50; s._Anchor = anchor;
		s._Color = Color.yellow;
		// One engine step rebuilds the mesh from the fields set above.
		EngineLoop.Step();
		Mesh m = s.GetComponent<MeshFilter>().mesh;
		// The anchor shifts the 100 by 50 quad: CENTER by half its size to (-50, -25), TOP_RIGHT
		// by all of it to (-100, -50), and BOTTOM_LEFT not at all; six indices make its two
		// triangles.
		Assert.Equal(new[] { P(x, y), P(x + 100, y), P(x, y + 50), P(x + 100, y + 50) }, m.vertices);
		Assert.Equal(6, m.triangles.Length);
		Assert.All(m.colors, c => Assert.Equal(Color.yellow, c));
		// Every vertex takes the UV (0.5, 0.5), and the renderer holds the atlas's own material
		// object.
		Assert.All(m.uv, uv => Assert.Equal(new Vector2(0.5f, 0.5f), uv));
		Assert.Same(W.Atlas._Material, s.GetComponent<MeshRenderer>().sharedMaterial);
	}

	[Fact]
	public void RadialSpriteFansFromTheCentreOfItsAnchoredBoxAndIsClearedWithoutAnAtlas()
	{
		var r = W.Make<FUIRadialSprite>("Radial");
		r._Atlas = W.Atlas; r._SpriteGUID = "blank";
		r._Width = 100; r._Height = 50; r._Anchor = EAnchor.BOTTOM_LEFT; r._To = 360;
		// A second radial with no atlas is given a mesh so that the step can be seen to clear it.
		var bare = W.Make<FUIRadialSprite>("Bare");
		bare.GetComponent<MeshFilter>().sharedMesh = new Mesh();
		EngineLoop.Step();
		Vector3[] v = r.GetComponent<MeshFilter>().mesh.vertices;
		// With _To at 360 the fan starts at the box centre, (50, 25) for a 100 by 50 box anchored
		// bottom left, and reaches every edge; the bounds are rounded to three places because the
		// rim coordinates are not exact.
		Assert.Equal(P(50, 25), v[0]);
		Assert.Equal(new[] { 0f, 100f, 0f, 50f }, new[] { v.Min(p => p.x), v.Max(p => p.x), v.Min(p => p.y), v.Max(p => p.y) }.Select(f => (float)System.Math.Round(f, 3)));
		Assert.Null(bare.GetComponent<MeshFilter>().sharedMesh);
	}

	[Fact]
	public void SlicedSpriteHasSixteenVerticesAndShrinksBordersToFitEachRowAtItsOwnBorder()
	{
		var i = W.Atlas._Sprites[0];
		// Atlas sprite borders: 20 left and right, 10 at the bottom and 30 at the top.
		i._Left = i._Right = 20; i._Bottom = 10; i._Top = 30;
		var s = W.Sprite<FUISlicedSprite>();
		s._Width = 30; s._Height = 200; s._Anchor = EAnchor.BOTTOM_LEFT;
		EngineLoop.Step();
		Mesh m = s.GetComponent<MeshFilter>().mesh;
		// Nine quads take 9 × 6 = 54 indices over 16 vertices.
		Assert.Equal(16, m.vertices.Length);
		Assert.Equal(54, m.triangles.Length);
		// The left and right borders together, 40, exceed the width of 30, so they shrink by 30 /
		// 40 = 0.75 to 15 each. The bottom border shrinks by the same factor to 7.5 and the top to
		// 22.5, which puts the top row at 200 − 22.5 = 177.5.
		Assert.Equal(new[] { P(0, 0), P(15, 0), P(0, 7.5f), P(15, 7.5f) }, m.vertices.Take(4));
		Assert.Equal((177.5f, 30f, 200f), (m.vertices[8].y, m.vertices[15].x, m.vertices[15].y));
	}

	[Fact]
	public void CameraKeeps640UnitsAcrossAndMovesAnchorsOnResize()
	{
		Camera cam = Camera.main;
		Assert.Equal(568, cam.orthographicSize, 3);
		var a = W.Make<FUIAnchor>("A");
		a._Position = new Vector2(1, 1);
		a.transform.position = new Vector3(0, 0, 3);
		var b = W.Make<FUIAnchor>("B");
		b._Position = new Vector2(0, 0.5f);
		b._Offset = new GameObject("Offset").transform;
		b._Offset.localPosition = P(10, -10);
		// Both anchors are listeners of FUICamera, so the resize below moves them.
		cam.GetComponent<FUICamera>()._Listeners = new[] { a.gameObject, b.gameObject };
		Screen.width = 1280; Screen.height = 720;
		EngineLoop.Step();
		// At 1280 by 720, a width of 640 units leaves 640 × 720 / 1280 = 360 units of height, and
		// half of that is the orthographic size, 180.
		Assert.Equal(180, cam.orthographicSize, 3);
		Assert.Equal(640, cam.ViewportToWorldPoint(P(1, 0)).x - cam.ViewportToWorldPoint(P(0, 0)).x, 3);
		// a at viewport (1, 1) goes to the top-right corner (320, 180) and keeps its z of 3; b at
		// (0, 0.5) goes to the middle of the left edge, (-320, 0), plus its offset (10, -10).
		Assert.Equal(new Vector3(320, 180, 3), a.transform.position);
		Assert.Equal(P(-310, -10), b.transform.position);
	}
}
