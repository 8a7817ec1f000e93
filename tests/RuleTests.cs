using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>HUD items are aligned from this: a point's distance to a segment, or none past its ends.</summary>
	[Fact]
	public void PointToLineDistanceMeasuresOnlyAlongTheSegment()
	{
		Vector2 foot;
		bool inside;
		Vector2 up = new Vector2(0, 1), down = new Vector2(0, -1);
		Assert.Equal(4f, GkGameController.PointToLineDistance(new Vector2(1, 4), new Vector2(-3, 0), new Vector2(5, 0), up, down, out foot, out inside), 3);
		Assert.True(inside);
		Assert.Equal(1f, foot.x, 3);
		Assert.Equal(float.MaxValue, GkGameController.PointToLineDistance(new Vector2(9, 4), new Vector2(-3, 0), new Vector2(5, 0), up, down, out foot, out inside));
		Assert.False(inside);
		Assert.Equal(5f, GkGameController.PointToLineDistance(new Vector2(3, 4), Vector2.zero, Vector2.zero, up, down, out foot, out inside), 3);
		Assert.False(inside);
	}
}
