// The host: does Unity's part. It builds scene 0 from prefabs and plays it a line at a time.
using System.Linq;
using UnityEngine;

public static class Program{
	static void Main(){
		Load();
		for(string line;(line=System.Console.ReadLine())!=null;)System.Console.WriteLine(Run(line));
	}

	public static void Load(){
		// LoadLevel empties the scene before it calls levels, so levels must be set first, and
		// each load starts from a fresh scene.
		Application.levels=Build;
		Application.LoadLevel(0);
	}

	// Tells the camera's texts, the colour of the pipe in hand and the camera's x.
	public static string Run(string line){
		string[] word=line.Split(' ');
		if(word[0]=="move")Input.mousePosition=new Vector3(float.Parse(word[1]),float.Parse(word[2]),0);
		GUITexture button=Object.FindObjectOfType<GUITexture>();
		// The click is ignored while the button's GUITexture is disabled, as Build leaves it.
		if(word[0]=="restart"&&button.enabled)button.gameObject.SendMessage("OnMouseDown");
		// A wait of t seconds plays 0.02 s frames while more than 0.01 s remains, so wait 1 is 50
		// frames; any other word plays one frame. The frame's button is 0 for left, 1 for right
		// and -1 otherwise.
		for(float t=word[0]=="wait"?float.Parse(word[1]):0.02f;t>0.01f;t-=0.02f)Application.PlayFrame(System.Array.IndexOf(new[]{"left","right"},word[0]));
		Transform camera=Camera.main.transform;
		// Child 0 is the body, the first child Build gives the pipe.
		Color pipe=Object.scene.Last(g=>g.name=="pipe").transform.GetChild(0).gameObject.renderer.material.color;
		return string.Join(" | ",Enumerable.Range(0,5).Select(i=>camera.GetChild(i).GetComponent<TextMesh>().text))+$" | pipe {pipe.r},{pipe.g},{pipe.b} | camera {camera.position.x}";
	}

	static void Build(int level){
		GameObject camera=Make("camera",null,typeof(Camera));
		camera.transform.position=new Vector3(0,0,-10);
		for(int i=0;i<5;i++)Make("text"+i,camera.transform,typeof(TextMesh));
		// Objects made by Make stay outside the scene as prefabs; only Spawn's copies are live,
		// and the copy and its children get Awake.
		Spawn(camera);
		GameObject button=Make("button",null,typeof(GUITexture),typeof(restartScript));
		button.GetComponent<GUITexture>().enabled=false;
		generateLevel generator=Make("level",null,typeof(generateLevel)).GetComponent<generateLevel>();
		generator.planet=Prefabs("planet",2);
		generator.depris=Prefabs("wall",0.5f);
		Spawn(generator.gameObject);
		Transform pipe=Make("pipe",null).transform;
		Make("body",pipe,typeof(Renderer));
		// It is set after parenting, so the far end sits 3 units along z from the pipe's origin.
		Make("far end",pipe).transform.position=new Vector3(0,0,3);
		Make("near end",pipe);
		Make("particles",pipe,typeof(ParticleSystem));
		putkiControls controls=Make("controls",null,typeof(putkiControls),typeof(AudioSource)).GetComponent<putkiControls>();
		controls.pipe=new[]{pipe};
		// This is assigned before the loop below, which fills only Transform fields that are still
		// null, so the spawned button is kept.
		controls.button=Spawn(button);
		// A clip for each sound, and a prefab for each effect.
		foreach(var field in typeof(putkiControls).GetFields()){
			// Clips are named after their fields, so a PlayOneShot prints "sound:" followed by the
			// field's name.
			if(field.FieldType==typeof(AudioClip))field.SetValue(controls,new AudioClip{name=field.Name});
			else if(field.FieldType==typeof(Transform)&&field.GetValue(controls)==null)field.SetValue(controls,Make(field.Name,null,typeof(delayedDestruction)).transform);
		}
		Spawn(controls.gameObject);
		foreach(GameObject g in Object.scene)if(g.tag=="planet")System.Console.WriteLine($"planet {g.transform.position.x} {g.transform.position.y}");
	}

	static GameObject Make(string name,Transform parent,params System.Type[] parts){
		GameObject g=new GameObject(name,parts);
		g.transform.parent=parent;
		return g;
	}

	static Transform Spawn(GameObject prefab)=>(Transform)Object.Instantiate(prefab.transform,prefab.transform.position,Quaternion.identity);

	static Transform[] Prefabs(string tag,float radius)=>Enumerable.Range(0,5).Select(i=>{
		GameObject g=Make(tag+i,null,typeof(CircleCollider2D));
		g.tag=tag;
		g.GetComponent<CircleCollider2D>().radius=radius;
		return g.transform;
	}).ToArray();
}
