// Stand-in for 2D Toolkit (tk2d) sprites, sliced sprites, text meshes and sprite animation, with only the
// members the game's scripts call. Art is a placeholder: a sprite is a rectangle of the size the host gives.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	/// <summary>Placeholder size of the sprite at scale 1, in world units.</summary>
	public Vector2 size = new Vector2(1, 1);

	/// <summary>Local bounds of the sprite's mesh: its size times its scale.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(size.x * scale.x, size.y * scale.y, 0));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
	public string spriteName;

	public void SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
	}
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

/// <summary>The text is drawn as it is set; Commit has no mesh to rebuild.</summary>
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public void Commit()
	{
	}
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public float length;
	public bool loop;

	public tk2dSpriteAnimationClip(string name, float length, bool loop)
	{
		this.name = name;
		this.length = length;
		this.loop = loop;
	}
}

/// <summary>Plays named clips: a looping clip runs until another is played, a once-clip ends after its
/// length and then fires AnimationCompleted.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	float clipTime;
	bool paused;

	public bool Paused { get { return paused; } }

	public void Play(string clipName)
	{
		CurrentClip = clips.Find(c => c.name == clipName);
		clipTime = 0;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	void Update()
	{
		if(paused || CurrentClip == null || CurrentClip.loop) return;
		clipTime += Time.deltaTime;
		if(clipTime >= CurrentClip.length)
		{
			tk2dSpriteAnimationClip done = CurrentClip;
			CurrentClip = null;
			if(AnimationCompleted != null) AnimationCompleted(this, done);
		}
	}
}
