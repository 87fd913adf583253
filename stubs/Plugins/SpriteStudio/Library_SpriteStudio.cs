// Stand-in for SpriteStudio's library types: the draw-queue kinds, the play-end callback and the animation data.
using UnityEngine;

namespace Library_SpriteStudio
{
	// Called when an animation has played its times; returning false removes the animated object.
	public delegate bool FunctionCallBackPlayEnd(GameObject objectControl);

	public static class DrawManager
	{
		// The engine's render queues in their order, after the shader's own (no queue set); the game
		// reads the transparent base as ValueKindDrawQueue[5].
		public enum KindDrawQueue
		{
			SHADER,
			BACKGROUND,
			GEOMETRY,
			ALPHATEST,
			GEOMETRYLAST,
			TRANSPARENT,
			OVERLAY
		}

		// The engine's render queue for each kind.
		public static int[] ValueKindDrawQueue = new int[] { 0, 1000, 2000, 2450, 2500, 3000, 4000 };

		// The meshes a draw manager view draws in a frame, with the queue offset they are drawn at.
		public class ArrayListMeshDraw
		{
			public int OffsetDrawQueue;
		}
	}

	// One animation of the data: its name and last frame.
	public class AnimationInformationPlay
	{
		public string Name;
		public int FrameEnd;
	}

	// The animation data a parts root plays.
	public class DataReferenced
	{
		public AnimationInformationPlay[] ListInformationAnimation = new AnimationInformationPlay[0];
	}
}
