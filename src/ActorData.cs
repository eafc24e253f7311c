/*
 * Plain holder of per-actor display values: buffer index, flags, position, scale, alpha, face and
 * body names.
 */
using UnityEngine;

public class ActorData {
	public int targetBufIdx;
	public bool chkFrame;
	public bool append;
	public bool cameraRender;
	
	public Vector2 pos;
	public Vector3 scale;
	public float alpha;
	public string faceName;
	public string bodyName;
}
