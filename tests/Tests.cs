using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class Tests
{
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	[Fact]
	public void BlockMovesChangesSpeedWrapsAndStops()
	{
		var blockObject = new GameObject();
		blockObject.transform.position = new Vector3(0, 4, 0);
		var block = blockObject.AddComponent<Block>();
		block.minY = 2.5f;
		block.maxY = 4;
		block.speeds = new[] { 2f, 8f };
		block.delays = new[] { 0.5f, 0.1f };
		block.currentSpeed = 2;
		block.Move();
		Frames(24);
		Assert.Equal(3.04f, block.yPos, 3);
		Assert.Equal(2, block.currentSpeed);
		Frames(1);
		Assert.Equal(8, block.currentSpeed);
		Frames(4);
		Assert.Equal(4, block.yPos);
		Assert.Equal(4, blockObject.transform.position.y);
		Frames(1);
		Assert.Equal(2, block.currentSpeed);
		block.Stop();
		Frames(30);
		Assert.Equal(3.84f, block.yPos, 3);
		Assert.Equal(2, block.currentSpeed);
	}

	[Fact]
	public void ClickScalesDownAndBack()
	{
		var button = new GameObject().AddComponent<ButtonAnim>();
		button.OnPointerClick(new PointerEventData());
		Frames(5);
		Assert.Equal(0.8f, button.transform.localScale.x, 3);
		Assert.True(Engine.Frame());
		Frames(3);
		Assert.False(Engine.Frame());
		Assert.Equal(1, button.transform.localScale.x);
	}
}
