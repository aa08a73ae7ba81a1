// Stand-in for the EasyTouch touch input plug-in: the host hands it a swipe or a tap and it raises
// the static gesture events. A swipe shorter than StationnaryTolerance counts as a tap; a swipe's
// direction is that of its larger axis.
using UnityEngine;

public class Gesture
{
	public Vector2 startPosition;
	public Vector2 position;
	public EasyTouch.SwipeType swipe;
	public float swipeLength;
}

public class EasyTouch : MonoBehaviour
{
	public enum SwipeType
	{
		None,
		Left,
		Right,
		Up,
		Down
	}

	public delegate void TouchHandler(Gesture gesture);

	public static event TouchHandler On_SwipeStart;
	public static event TouchHandler On_Swipe;
	public static event TouchHandler On_SwipeEnd;
	public static event TouchHandler On_SimpleTap;

	public float StationnaryTolerance = 15f;
	public float swipeTolerance = 0.85f;

	public void Swipe(Vector2 start, Vector2 end)
	{
		float dx = end.x - start.x, dy = end.y - start.y;
		var gesture = new Gesture { startPosition = start, position = end, swipeLength = (float)System.Math.Sqrt(dx * dx + dy * dy) };
		if (gesture.swipeLength < StationnaryTolerance)
		{
			Tap(end);
			return;
		}
		if (System.Math.Abs(dx) >= System.Math.Abs(dy))
			gesture.swipe = dx > 0 ? SwipeType.Right : SwipeType.Left;
		else
			gesture.swipe = dy > 0 ? SwipeType.Up : SwipeType.Down;
		On_SwipeStart?.Invoke(gesture);
		On_Swipe?.Invoke(gesture);
		On_SwipeEnd?.Invoke(gesture);
	}

	public void Tap(Vector2 position)
	{
		On_SimpleTap?.Invoke(new Gesture { startPosition = position, position = position });
	}
}
