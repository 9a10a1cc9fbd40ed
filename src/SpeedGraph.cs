/*
 * Records frame times in a ring buffer and draws them as a red line strip along the bottom of the
 * main camera's view. Start builds a mesh with two vertices per sample. Each LateUpdate writes the
 * newest delta time into the buffer and then rewrites the vertex heights.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedGraph : MonoBehaviour {

	public int collectFrames=20;
	int writingTo;
	float[] frames;
	float target = .08f;
	
	Mesh dispMesh;
	float thickness = .001f;
	
	Material drawMat;
	
	// Use this for initialization
	void Start () {
	
		frames = new float[collectFrames];
		
		for (int i=0; i<collectFrames; i++) {
			frames[i]=target;
		}
		
		dispMesh = new Mesh();
		dispMesh.hideFlags=HideFlags.HideAndDontSave;
		
		float sc = 2f/collectFrames;
		
		// collectFrames must not change after Start, because the triangle indices built there
		// assume this vertex count.
		int tVerts = collectFrames*2;
		Vector3[] verts = new Vector3[tVerts];
		for (int i=0; i<tVerts; i+=2) {
			verts[i]=new Vector3(sc*i,frames[(i/2)],0);
			verts[i+1]=new Vector3(sc*i,frames[(i/2)]-thickness,0);
		}
		
		dispMesh.vertices=verts;
		
		List<int> trigs = new List<int>();
		for (int i=0; i<tVerts-3; i+=2) {
			//T1
			trigs.AddRange(new int[]{i,i+1,i+2});
			//T2
			trigs.AddRange(new int[]{i+3,i+2,i+1});
		}
		dispMesh.triangles = trigs.ToArray();
		
		drawMat = new Material("Shader \"solidColor\" { Subshader { Tags { \"Queue\" = \"Overlay\" } Cull Off ZTest Always ZWrite Off Pass { Color (1,0,0,0) } } }");
		
	}
	
	
	void OnGUI () {
		GUILayout.Label((1/Time.deltaTime).ToString());
	}
	
	void LateUpdate () {
		frames[writingTo]=Time.deltaTime;
		writingTo++;
		// With collectFrames 20 the index runs from 0 to 19 and then wraps, so the newest sample
		// moves across the graph rather than scrolling it.
		writingTo=writingTo>=collectFrames?0:writingTo;
		
		
		Camera cam = Camera.main;
		
		Vector3 bottomLeft = cam.ViewportToWorldPoint(new Vector3(0,0,1));
		Vector3 bottomRight = cam.ViewportToWorldPoint(new Vector3(1,0,1));
		
		Matrix4x4 mat = Matrix4x4.TRS(bottomLeft,cam.transform.rotation,new Vector3((bottomLeft-bottomRight).magnitude*.25f, 10, 1));
		
		Graphics.DrawMesh(dispMesh,mat,drawMat,0);
		
		// Sample k sits at x = 4k/(collectFrames-1), so the last sample reaches 4, which the
		// quarter-width scale turns into the full viewport width.
		float sc = 2f/(collectFrames-1);
		
		int tVerts = collectFrames*2;
		Vector3[] verts = new Vector3[tVerts];
		for (int i=0; i<tVerts; i+=2) {
			verts[i]=new Vector3(sc*i,frames[(i/2)],0);
			verts[i+1]=new Vector3(sc*i,frames[(i/2)]-thickness,0);
		}
		
		dispMesh.vertices=verts;
	}
	
	// The mesh is HideAndDontSave and the material made at runtime, so neither goes with the scene.
	void OnDestroy () {
		Destroy(dispMesh);
		Destroy(drawMat);
	}
}
