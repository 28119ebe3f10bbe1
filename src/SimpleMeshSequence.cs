/*
 * A flipbook that swaps MeshFilter meshes every framesPerMesh physics steps, with an optional
 * start delay, an optional random start, and optional looping.
 */
using UnityEngine;

public class SimpleMeshSequence : MonoBehaviour
{
	MeshFilter meshFilter;
	/// <summary>
	/// Consumed and never restored, so only the first run after loading is delayed.
	/// </summary>
	public int delayFrames;
	public int framesPerMesh;
	public bool startInRandomFrame;
	public bool loop;
	public Mesh[] meshes;

	private int currentFrame;
	int frameCounter;

	void Awake()
	{
		meshFilter = GetComponent<MeshFilter>();

		if(startInRandomFrame)
			{
				currentFrame = Random.Range(0, meshes.Length);
				frameCounter = Random.Range(0, frameCounter);
			}
	}

	void OnEnable()
	{
		currentFrame = 0;
		// meshes[0] shows until the first switch, even with a random start. A random start at
		// frame 2 then shows meshes[3].
		meshFilter.mesh = meshes[0];

		if(startInRandomFrame)
		{
			currentFrame = Random.Range(0, meshes.Length);
			frameCounter = Random.Range(0, framesPerMesh);
		}
	}

	void FixedUpdate()
	{
		if (delayFrames > 0)
		{
			delayFrames --;
			return;
		}

		frameCounter++;
		// For example, framesPerMesh 3 switches the mesh every third physics step.
		if (frameCounter >= framesPerMesh)
		{
			frameCounter = 0;
			currentFrame ++;

			// Without loop, the last mesh stays. The counter keeps cycling, but nothing changes.
			if (currentFrame >= meshes.Length)
			{
				if(loop)
				{
					currentFrame = 0;
					meshFilter.mesh = meshes[currentFrame];
				}
			}
			else
			{
				meshFilter.mesh = meshes[currentFrame];
			}
		}
	}
}
