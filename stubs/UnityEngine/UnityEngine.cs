// A plain stand-in for the Unity engine, the host program, so that the scripts build and run
// without Unity. It is not Unity rebuilt: it holds only the engine members that the project's
// code calls, doing the real math. Scale is not passed down the transform hierarchy, and a
// frame's Update and LateUpdate are sent by the host program (host/).
using System;
using System.Collections.Generic;
using System.Reflection;
using N=System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x,y;
		public Vector2(float x,float y) { this.x=x; this.y=y; }
	}

	public struct Vector3
	{
		public float x,y,z;
		public Vector3(float x,float y,float z) { this.x=x; this.y=y; this.z=z; }
		internal Vector3(N.Vector3 v):this(v.X,v.Y,v.Z) { }
		public static Vector3 zero=>new Vector3(0,0,0);
		public static Vector3 up=>new Vector3(0,1,0);
		public float magnitude=>MathF.Sqrt(x*x+y*y+z*z);
		public Vector3 normalized=>magnitude>1e-5f?this/magnitude:zero;
		public static Vector3 operator+(Vector3 a,Vector3 b)=>new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);
		public static Vector3 operator-(Vector3 a,Vector3 b)=>new Vector3(a.x-b.x,a.y-b.y,a.z-b.z);
		public static Vector3 operator*(Vector3 a,float d)=>new Vector3(a.x*d,a.y*d,a.z*d);
		public static Vector3 operator/(Vector3 a,float d)=>new Vector3(a.x/d,a.y/d,a.z/d);
		// As in Unity, vectors closer than 1e-5 are equal.
		public static bool operator==(Vector3 a,Vector3 b)=>(a-b).magnitude<1e-5f;
		public static bool operator!=(Vector3 a,Vector3 b)=>!(a==b);
		public override bool Equals(object o)=>o is Vector3 v&&this==v;
		public override int GetHashCode()=>HashCode.Combine(x,y,z);
		public override string ToString()=>$"({x:F1}, {y:F1}, {z:F1})";
		public static Vector3 Lerp(Vector3 a,Vector3 b,float t)=>a+(b-a)*Mathf.Clamp01(t);

		public static float Angle(Vector3 a,Vector3 b)
		{
			float m=a.magnitude*b.magnitude;
			return m<1e-10f?0:MathF.Acos(Math.Clamp((a.x*b.x+a.y*b.y+a.z*b.z)/m,-1,1))*Mathf.Rad2Deg;
		}
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) { this.q=q; }
		public static Quaternion identity=>new Quaternion(N.Quaternion.Identity);
		// Unity's order: z, then x, then y; yaw-pitch-roll applies roll (z), pitch (x), yaw (y).
		public static Quaternion Euler(float x,float y,float z)=>new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y*Mathf.Deg2Rad,x*Mathf.Deg2Rad,z*Mathf.Deg2Rad));
		public static Quaternion Euler(Vector3 e)=>Euler(e.x,e.y,e.z);
		public static Quaternion Lerp(Quaternion a,Quaternion b,float t)=>new Quaternion(N.Quaternion.Lerp(a.q,b.q,Mathf.Clamp01(t)));
		public static Quaternion Inverse(Quaternion a)=>new Quaternion(N.Quaternion.Inverse(a.q));
		public static Quaternion operator*(Quaternion a,Quaternion b)=>new Quaternion(a.q*b.q);
		public static Vector3 operator*(Quaternion a,Vector3 v)=>new Vector3(N.Vector3.Transform(new N.Vector3(v.x,v.y,v.z),a.q));

		// The angles of Euler(x, y, z), each in 0..360, read off the rotation matrix.
		public Vector3 eulerAngles=>new Vector3(
			degrees(MathF.Asin(Math.Clamp(2*(q.W*q.X-q.Y*q.Z),-1,1))),
			degrees(MathF.Atan2(2*(q.X*q.Z+q.W*q.Y),1-2*(q.X*q.X+q.Y*q.Y))),
			degrees(MathF.Atan2(2*(q.X*q.Y+q.W*q.Z),1-2*(q.X*q.X+q.Z*q.Z))));

		static float degrees(float radians)=>(radians*Mathf.Rad2Deg+360)%360;
	}

	public static class Mathf
	{
		public const float Deg2Rad=MathF.PI/180,Rad2Deg=180/MathF.PI;
		public static float Abs(float f)=>MathF.Abs(f);
		public static float Pow(float f,float p)=>MathF.Pow(f,p);
		public static float Sqrt(float f)=>MathF.Sqrt(f);
		public static float Cos(float f)=>MathF.Cos(f);
		public static float Clamp01(float t)=>Math.Clamp(t,0,1);
		public static float Lerp(float a,float b,float t)=>a+(b-a)*Clamp01(t);
		// The short way round: the difference is taken into -180..180 first.
		public static float LerpAngle(float a,float b,float t)=>a+(((b-a)%360+540)%360-180)*Clamp01(t);
	}

	public static class Random
	{
		static System.Random random=new System.Random();
		public static float Range(float min,float max)=>min+(float)random.NextDouble()*(max-min);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public enum KeyCode { J,Z }

	// The host sets the held keys and the axis values for each frame.
	public static class Input
	{
		public static HashSet<KeyCode>keys=new HashSet<KeyCode>();
		public static Dictionary<string,float>axes=new Dictionary<string,float>();
		public static bool GetKey(KeyCode key)=>keys.Contains(key);
		public static float GetAxis(string name)=>axes.GetValueOrDefault(name);
	}

	public class Object
	{
	}

	public class Component:Object
	{
		public GameObject gameObject;
		public Transform transform=>gameObject.transform;
	}

	public class MonoBehaviour:Component
	{
	}

	public class GameObject:Object
	{
		// Every object made, in order: the scene that the host sends each frame's messages to.
		public static List<GameObject>scene=new List<GameObject>();
		public bool active=true;
		public Transform transform;
		List<Component>components=new List<Component>();

		public GameObject(string name)
		{
			transform=add(new Transform());
			scene.Add(this);
		}

		T add<T>(T component) where T:Component
		{
			component.gameObject=this;
			components.Add(component);
			return component;
		}

		// As Unity's serializer does, null public lists and [Serializable] classes get new instances
		// before Awake runs.
		public T AddComponent<T>() where T:Component,new()
		{
			T component=add(new T());
			foreach(FieldInfo field in typeof(T).GetFields(BindingFlags.Instance|BindingFlags.Public))
			{
				if(field.GetValue(component)==null&&field.FieldType.IsDefined(typeof(SerializableAttribute),false)&&field.FieldType.GetConstructor(Type.EmptyTypes)!=null)
				{
					field.SetValue(component,Activator.CreateInstance(field.FieldType));
				}
			}
			call(component,"Awake");
			return component;
		}

		public void SendMessage(string name)
		{
			foreach(Component component in components.ToArray())
			{
				call(component,name);
			}
		}

		static void call(Component component,string name)=>
			component.GetType().GetMethod(name,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic)?.Invoke(component,null);

		public void SetActiveRecursively(bool state)
		{
			active=state;
			foreach(Transform child in transform.children)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}
	}

	public class Transform:Component
	{
		Transform parentTransform;
		public List<Transform>children=new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation=Quaternion.identity;
		public Vector3 localScale=new Vector3(1,1,1);

		// As in Unity, a new parent keeps the world pose.
		public Transform parent
		{
			get=>parentTransform;
			set
			{
				Vector3 worldPosition=position;
				Quaternion worldRotation=rotation;
				parentTransform?.children.Remove(this);
				parentTransform=value;
				value?.children.Add(this);
				position=worldPosition;
				rotation=worldRotation;
			}
		}

		public Vector3 position
		{
			get=>parentTransform==null?localPosition:parentTransform.position+parentTransform.rotation*localPosition;
			set=>localPosition=parentTransform==null?value:parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get=>parentTransform==null?localRotation:parentTransform.rotation*localRotation;
			set=>localRotation=parentTransform==null?value:Quaternion.Inverse(parentTransform.rotation)*value;
		}

		public Vector3 localEulerAngles=>localRotation.eulerAngles;
		public Vector3 eulerAngles=>rotation.eulerAngles;
		public Vector3 forward=>rotation*new Vector3(0,0,1);
		public Vector3 right=>rotation*new Vector3(1,0,0);
		public Vector3 InverseTransformPoint(Vector3 point)=>Quaternion.Inverse(rotation)*(point-position);
		public void Translate(float x,float y,float z)=>position+=rotation*new Vector3(x,y,z);
	}

	public class Camera:Component
	{
		public float fieldOfView=60;
		public float[] layerCullDistances=new float[32];

		// A perspective projection onto 1280 x 720 pixels; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 local=transform.InverseTransformPoint(point);
			float focal=360/MathF.Tan(fieldOfView*Mathf.Deg2Rad/2);
			return new Vector3(640+local.x*focal/local.z,360+local.y*focal/local.z,local.z);
		}
	}

	// No sound is made: it keeps whether it plays and at what pitch.
	public class AudioSource:Component
	{
		public float pitch=1;
		public bool isPlaying { get; private set; }
		public void Play()=>isPlaying=true;
		public void Stop()=>isPlaying=false;
	}
}
