/*
 * Checks the CUtils and extension helpers: building query URLs, shuffling, finding the nth
 * substring match, looking up components through parents, and cloning indexed children. Each test
 * starts from a freshly reset TestWorld.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class UtilsTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so Reset runs before each one and objects from
	/// one test don't carry over to the next.
	/// </summary>
	public UtilsTests() => TestWorld.Reset();

	[Fact]
	public void CreateGetUrlSkipsNullValuesAndThrowsOnOddArgs()
	{
		// A key whose value is null is dropped along with that value, so the pairs n=1, m=null and
		// k=2 give "x?n=1&k=2".
		Assert.Equal("x?n=1&k=2", CUtils.CreateGetUrl("x", "n", 1, "m", null, "k", 2));
		Assert.Equal("x?k=b", CUtils.CreateGetUrl("x", "m", null, "k", "b"));
		Assert.Equal("x", CUtils.CreateGetUrl("x"));
		// A key with no value after it makes the argument lookup run past the end.
		Assert.Throws<IndexOutOfRangeException>(() => CUtils.CreateGetUrl("x", "n"));
	}

	[Fact]
	public void ShuffleReordersAndKeepsTheElements()
	{
		int[] a = Enumerable.Range(0, 20).ToArray();
		// A fixed seed makes the order repeatable, so checking that it differs from the sorted
		// order is deterministic.
		Extensions.Shuffle(new System.Random(7), a);
		Assert.NotEqual(Enumerable.Range(0, 20), a);
		Assert.Equal(Enumerable.Range(0, 20), a.OrderBy(i => i));
	}

	/// <summary>
	/// The dashes in "a-b-c" are at indexes 1 and 3, so a third match gives -1.
	/// </summary>
	[Theory]
	[InlineData(1, 1)]
	[InlineData(2, 3)]
	[InlineData(3, -1)]
	public void NthIndexOfFindsNthMatchOrMinusOne(int n, int at) => Assert.Equal(at, "a-b-c".NthIndexOf("-", n));

	[Fact]
	public void FindInParentsChecksSelfThenAncestorsAndEveryComponentForPredicate()
	{
		var top = TestWorld.Make<BoxCollider2D>("Top");
		var top2 = top.gameObject.AddComponent<BoxCollider2D>();
		top2.size = new Vector2(2, 2);
		var mid = TestWorld.Make<BoxCollider2D>("Mid", top.transform);
		GameObject leaf = new GameObject("Leaf");
		leaf.transform.parent = mid.transform;
		Assert.Same(mid, CUtils.FindInParents<BoxCollider2D>(leaf));
		Assert.Same(top, CUtils.FindInParents<BoxCollider2D>(top.gameObject));
		Assert.Null(CUtils.FindInParents<Camera>(leaf));
		// Top carries two colliders. The predicate passes over Mid and Top's first collider to
		// reach the one with size 2.
		Assert.Same(top2, CUtils.FindInParents<BoxCollider2D>(leaf, c => c.size.x == 2));
		Assert.Null(CUtils.FindInParents<BoxCollider2D>(leaf, c => c.size.x == 9));
	}

	[Fact]
	public void InstantiateIndexedChildNamesCloneAndResetsItsLocalTransform()
	{
		Transform grid = new GameObject("Grid").transform;
		grid.position = new Vector3(10, 20, 0);
		var prefab = TestWorld.Make<BoxCollider2D>("Prefab");
		prefab.transform.position = new Vector3(5, 5, 5);
		prefab.transform.localScale = new Vector3(2, 2, 2);
		prefab.transform.rotation = Quaternion.Euler(0, 0, 30);
		var c = grid.InstantiateIndexedChild<BoxCollider2D>(prefab.gameObject, 7);
		Assert.NotSame(prefab, c);
		// The index is zero-padded to three digits.
		Assert.Equal("Item 007", c.name);
		Assert.Same(grid, c.transform.parent);
		Assert.Equal((Vector3.zero, Vector3.one, Quaternion.identity), (c.transform.localPosition, c.transform.localScale, c.transform.rotation));
	}
}
