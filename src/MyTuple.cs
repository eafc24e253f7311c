/*
 * Generic holders pairing two or three values in public mutable fields set by constructors.
 */
using UnityEngine;

public class MyTuple <T1, T2>{
	public T1 value1;
	public T2 value2;
	public MyTuple( T1 v1, T2 v2 ){ value1 = v1; value2 = v2; }
}

public class MyTuple3 <T1, T2, T3>{
	public T1 value1;
	public T2 value2;
	public T3 value3;
	public MyTuple3( T1 v1, T2 v2, T3 v3 ){ value1 = v1; value2 = v2; value3 = v3; }
}
