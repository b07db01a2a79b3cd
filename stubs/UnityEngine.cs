// A stand-in for the Unity engine, not Unity: the members that the scripts and the host call, run
// on one scene. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N=System.Numerics;

namespace UnityEngine{
	public struct Vector3{
		public float x,y,z;
		public static Vector3 zero=>default;
		public Vector3(float x,float y,float z){this.x=x;this.y=y;this.z=z;}
		public float magnitude=>MathF.Sqrt(x*x+y*y+z*z);
		public static Vector3 operator+(Vector3 a,Vector3 b)=>new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);
		public static Vector3 operator-(Vector3 a,Vector3 b)=>a+-b;
		public static Vector3 operator-(Vector3 a)=>new Vector3(-a.x,-a.y,-a.z);
	}

	public struct Quaternion{
		internal N.Quaternion q;
		public static Quaternion identity=new Quaternion{q=N.Quaternion.Identity};
		public static Vector3 operator*(Quaternion a,Vector3 v){
			N.Vector3 r=N.Vector3.Transform(new N.Vector3(v.x,v.y,v.z),a.q);
			return new Vector3(r.X,r.Y,r.Z);
		}
		public static Quaternion Inverse(Quaternion a)=>new Quaternion{q=N.Quaternion.Inverse(a.q)};
		// About z, then x, then y.
		public static Quaternion Euler(Vector3 e)=>new Quaternion{q=N.Quaternion.CreateFromYawPitchRoll(e.y*MathF.PI/180,e.x*MathF.PI/180,e.z*MathF.PI/180)};
	}

	public struct Color{
		public float r,g,b,a;
		public static Color red=new(1,0,0,1),green=new(0,1,0,1),white=new(1,1,1,1);
		public Color(float r,float g,float b,float a){this.r=r;this.g=g;this.b=b;this.a=a;}
	}

	public struct Material{public Color color;}

	public static class Mathf{public static float Round(float f)=>MathF.Round(f);}

	public static class Random{
		public static float Range(float min,float max)=>min+(float)System.Random.Shared.NextDouble()*(max-min);
		public static int Range(int min,int max)=>System.Random.Shared.Next(min,max);
	}

	public static class Time{public static float fixedTime;}

	public static class Input{
		public static Vector3 mousePosition;
		internal static int button=-1;
		public static bool GetMouseButtonDown(int b)=>b==button;
	}

	public class Object{
		public string name;
		// Every live object, children included, in the order they came in.
		public static List<GameObject> scene=new List<GameObject>();

		public static Object Instantiate(Object original,Vector3 position,Quaternion rotation){
			int first=scene.Count;
			Transform copy=Copy(((Component)original).gameObject,null).transform;
			copy.position=position;
			copy.rotation=rotation;
			foreach(GameObject g in scene.GetRange(first,scene.Count-first))g.SendMessage("Awake");
			return copy;
		}

		static GameObject Copy(GameObject original,Transform parent){
			GameObject g=(GameObject)original.MemberwiseClone();
			// Components are copied shallowly, so a copy's references to objects in the original
			// hierarchy still point at the originals, unlike Unity, which remaps them to the
			// copy's own objects.
			g.components=original.components.ConvertAll(c=>{
				Component k=(Component)c.MemberwiseClone();
				k.gameObject=g;
				return k;
			});
			g.transform.children=new List<Transform>();
			g.transform.parent=parent;
			scene.Add(g);
			foreach(Transform child in original.transform.children)Copy(child.gameObject,g.transform);
			return g;
		}

		/// <summary>
		/// Only a GameObject can be passed here, because a component fails the cast, unlike Unity,
		/// which removes that component.
		/// </summary>
		public static void Destroy(Object obj,float t=0){
			((GameObject)obj).dieAt=Time.fixedTime+t;
		}

		public static T FindObjectOfType<T>()=>scene.Select(g=>g.GetComponent<T>()).FirstOrDefault(c=>c!=null);
	}

	public class GameObject:Object{
		public string tag;
		internal List<Component> components=new List<Component>();
		internal float dieAt=float.MaxValue;

		/// <summary>
		/// A new GameObject stays out of Object.scene here, unlike Unity, where it joins the scene
		/// at once.
		/// </summary>
		public GameObject(string name,params Type[] parts){
			this.name=name;
			foreach(Type t in parts.Prepend(typeof(Transform))){
				Component c=(Component)Activator.CreateInstance(t);
				c.gameObject=this;
				components.Add(c);
			}
		}

		public Transform transform=>GetComponent<Transform>();
		public Renderer renderer=>GetComponent<Renderer>();
		public T GetComponent<T>()=>components.OfType<T>().FirstOrDefault();
		internal bool dead=>dieAt<=Time.fixedTime||transform.parent!=null&&transform.parent.gameObject.dead;

		public void SendMessage(string method){
			// Only non-public methods are found, unlike Unity's SendMessage, which also calls
			// public ones.
			foreach(MonoBehaviour m in components.OfType<MonoBehaviour>())m.GetType().GetMethod(method,BindingFlags.Instance|BindingFlags.NonPublic)?.Invoke(m,null);
		}
	}

	public class Component:Object{
		public GameObject gameObject;
		public Transform transform=>gameObject.transform;
		public string tag{get=>gameObject.tag;set=>gameObject.tag=value;}
		public AudioSource audio=>GetComponent<AudioSource>();
		public T GetComponent<T>()=>gameObject.GetComponent<T>();
	}

	public class Transform:Component{
		Vector3 localPosition;
		internal List<Transform> children=new List<Transform>();

		public Vector3 position{
			get=>parent==null?localPosition:parent.position+parent.rotation*localPosition;
			set=>localPosition=parent==null?value:Quaternion.Inverse(parent.rotation)*(value-parent.position);
		}
		// The object's own turn; its children's positions follow it.
		public Quaternion rotation{get;set;}=Quaternion.identity;
		public Transform parent{
			get;
			set{
				Vector3 world=position;
				field?.children.Remove(this);
				field=value;
				value?.children.Add(this);
				position=world;
			}
		}

		public Transform GetChild(int index)=>children[index];

		public void LookAt(Vector3 target){
			Vector3 d=target-position;
			if(d.magnitude>0)rotation=new Quaternion{q=N.Quaternion.Normalize(new N.Quaternion(-d.y,d.x,0,d.magnitude+d.z))};
		}
	}

	public class Behaviour:Component{public bool enabled=true;}

	public class MonoBehaviour:Behaviour{}
	public class CircleCollider2D:Behaviour{public float radius;}
	public class GUITexture:Behaviour{}
	public class Renderer:Component{public Material material;}
	public class TextMesh:Component{public string text;}
	public class ParticleSystem:Component{public bool enableEmission=true;}
	public class AudioClip:Object{}
	public class AudioSource:Behaviour{public void PlayOneShot(AudioClip clip)=>Console.WriteLine("sound: "+clip.name);}

	// A screen point's x and y are pixels from the middle, one a world unit.
	public class Camera:Behaviour{
		public static Camera main=>Object.FindObjectOfType<Camera>();
		public Vector3 ScreenToWorldPoint(Vector3 point)=>transform.position+point;
	}

	public struct RaycastHit2D{public CircleCollider2D collider;}

	public static class Physics2D{
		// The nearest enabled circle in the x-y plane that the line meets; from inside, at once.
		public static RaycastHit2D Raycast(Vector3 origin,Vector3 direction,float distance){
			RaycastHit2D hit=new RaycastHit2D();
			float length=MathF.Sqrt(direction.x*direction.x+direction.y*direction.y);
			foreach(GameObject g in Object.scene){
				CircleCollider2D c=g.GetComponent<CircleCollider2D>();
				if(c==null||!c.enabled)continue;
				Vector3 f=origin-g.transform.position;
				float b=(f.x*direction.x+f.y*direction.y)/length,e=f.x*f.x+f.y*f.y-c.radius*c.radius;
				float t=e<=0?0:-b-MathF.Sqrt(b*b-e);
				if(t>=0&&t<=distance){
					distance=t;
					hit.collider=c;
				}
			}
			return hit;
		}
	}

	public static class Application{
		public static Action<int> levels;

		public static void LoadLevel(int index){
			Object.scene.Clear();
			levels(index);
		}

		// One frame, with the given mouse button (-1 for none) held down for it alone.
		public static void PlayFrame(int button){
			Time.fixedTime+=0.02f;
			Input.button=button;
			// Disabled behaviours get Update here too, unlike Unity, which skips them.
			foreach(GameObject g in Object.scene.ToList())g.SendMessage("Update");
			Input.button=-1;
			Object.scene.RemoveAll(g=>g.dead);
		}
	}
}
