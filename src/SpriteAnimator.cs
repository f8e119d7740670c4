using UnityEngine;
using System.Collections;

public class SpriteAnimator : MonoBehaviour
{
	//set texture size
	public int TextureSize = 512;
	
	//set sprite size
	public int SpriteSize = 64;
	public int Frames = 15;
	public float AnimationSpeed = 0.01f;
	public float Delay = 1.5f;
	/// <summary>
	/// Repeat is checked only after a whole cycle, so turning it off lets the current cycle finish.
	/// </summary>
	public bool Repeat = false;
	public bool FlipHorizontal = false;
	
	private Vector2[] uvs = new Vector2[4];
	private Mesh mesh;
	private float x1, y1, x2, y2, x3, y3, x4, y4;
	private float frameSize;
	private int columns;
	
	void Start () 
	{
		mesh = GetComponent<MeshFilter>().mesh;
		
		//determines the uv rectangle offset for quad
		frameSize = 1f/(TextureSize/SpriteSize);
		columns = TextureSize/SpriteSize;

		//assign rectangle
		x1 = 0f;	
		x2 = frameSize;
		x3 = 0f;
		x4 = frameSize;
		y1 = 0f;
		y2 = 0f;
		y3 = frameSize;
		y4 = frameSize;
		
		//start loop
		StartCoroutine(PlayAnimation());
	}
	
	/// <summary>
	/// frameCount starts at 1 and the loop stops once it passes Frames, so each cycle shows Frames
	/// cells: 15 with the default of 15.
	/// </summary>
	IEnumerator PlayAnimation()
	{
		do
		{
			//holds frame count
			int frameCount = 1;
			//holds column count
			int columnCount = 0;
			//holds row count
			int rowCount = 0;
			
			// Delay is waited before every cycle, including the first.
			yield return new WaitForSeconds(Delay);
			
			//loop through frames
			do
			{
				//check if we should flip texture
				if (FlipHorizontal)
				{
					//flip texture horizontal
					//this is useful if you want to flip and use the same sprite sheet
					uvs[1] = new Vector2(x1 + (frameSize * columnCount), y1 + (frameSize * rowCount));
					// Swapping corners 0/1 and 2/3 exchanges the left and right edges, which
					// mirrors the frame without a second sheet.
					uvs[0] = new Vector2(x2 + (frameSize * columnCount), y2 + (frameSize * rowCount));
					uvs[3] = new Vector2(x3 + (frameSize * columnCount), y3 + (frameSize * rowCount));
					uvs[2] = new Vector2(x4 + (frameSize * columnCount), y4 + (frameSize * rowCount));
				}
				else
				{
					//normal direction of sprites
					uvs[0] = new Vector2(x1 + (frameSize * columnCount), y1 + (frameSize * rowCount));
					uvs[1] = new Vector2(x2 + (frameSize * columnCount), y2 + (frameSize * rowCount));
					uvs[2] = new Vector2(x3 + (frameSize * columnCount), y3 + (frameSize * rowCount));
					uvs[3] = new Vector2(x4 + (frameSize * columnCount), y4 + (frameSize * rowCount));
				}
				
				//asign uvs to mesh
				mesh.uv = uvs;
				
				//next column
				columnCount++;
				// v grows with rowCount, so the sheet is read from the bottom-left cell, row by
				// row upward.
				if(columnCount == columns)
				{
					//reset column
					columnCount = 0;
					//increment row
					rowCount++;
				}
				
				//increment frames
				frameCount++;

				yield return new WaitForSeconds(AnimationSpeed);
			}while(frameCount <= Frames);
		}while(Repeat);
	}
}
