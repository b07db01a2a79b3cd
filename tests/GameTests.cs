/*
 * Xunit tests that play the game through Program.Run. The constructor rebuilds the level for each
 * test and sends console output to a StringWriter, so the sound lines that AudioSource prints can
 * be read back. Helpers aim at a world x, click to lay a pipe, count the live pipes, and copy the
 * first planet or wall prefab into the scene at a given x.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests{
	System.IO.StringWriter sounds=new System.IO.StringWriter();
	putkiControls controls;

	public GameTests(){
		System.Console.SetOut(sounds);
		Program.Load();
		controls=Object.FindObjectOfType<putkiControls>();
	}

	static string Run(string line)=>Program.Run(line);
	/// <summary>
	/// ScreenToWorldPoint adds the camera position to the mouse, so taking away the camera's x puts
	/// the aim on world x at y 0.
	/// </summary>
	static string Aim(float x)=>Run($"move {x-Camera.main.transform.position.x} 0");
	static string Lay(float x){
		Aim(x);
		return Run("left");
	}
	static int Pipes()=>Object.scene.Count(g=>g.name=="pipe");

	static GameObject Put(string tag,float x){
		generateLevel level=Object.FindObjectOfType<generateLevel>();
		return ((Transform)Object.Instantiate(tag=="planet"?level.planet[0]:level.depris[0],new Vector3(x,0,0),Quaternion.identity)).gameObject;
	}

	[Fact]
	public void LevelLayout(){
		var all=Object.scene.Where(g=>g.tag=="planet"||g.tag=="wall").ToList();
		float last=0;
		int i=0;
		// Walks planets and walls in scene order. Planet i, named after prefab i/10, lies 10 to 15
		// units plus i/2 past the previous planet, and i+2 walls follow that keep 3 units clear of
		// both planets; for i=4 the gap is 12 to 17 with six walls.
		for(int k=0;k<all.Count;i++){
			float x=all[k].transform.position.x;
			Assert.Equal("planet"+i/10,all[k++].name);
			Assert.InRange(x-last,9.99f+i/2f,15.01f+i/2f);
			for(int j=0;j<i+2;j++,k++){
				Assert.Equal("wall"+i/10,all[k].name);
				Assert.InRange(all[k].transform.position.x,last+3,x-3);
			}
			last=x;
		}
		Assert.Equal(50,i);
	}

	[Fact]
	public void AimingColours(){
		Assert.Contains("pipe 1,1,1",Aim(-10));
		Put("planet",-0.5f);
		Assert.Contains("pipe 0,1,0",Aim(-10));
		Put("wall",-3);
		Assert.Contains("pipe 1,0,0",Aim(-10));
	}

	[Fact]
	public void PlacingAPipe(){
		Lay(-10);
		Assert.Equal(-3,Object.scene.Last(g=>g.name=="pipe").transform.position.x,3);
		Assert.Equal(1.5,Camera.main.transform.position.x,3);
		Put("wall",-5);
		sounds.GetStringBuilder().Clear();
		Run("left");
		Assert.Equal(2,Pipes());
		Assert.Equal("sound: error",sounds.ToString().Trim());
	}

	[Fact]
	public void ConnectingPlanets(){
		Put("planet",-4);
		Assert.StartsWith(" | 1 | Score: 1650 | 15 |",Lay(-10));
		Assert.Equal(9.9,controls.scoreParTime,3);
		controls.scoreParTime=4.05f;
		Put("planet",-7);
		Assert.StartsWith(" | 2 | Score: 3091 | 20 |",Lay(-10));
		Assert.Equal(4,controls.scoreParTime);
		Assert.StartsWith(" | 2 | Score: 3091 | 19 |",Lay(10));
	}

	[Fact]
	public void Nuke(){
		GameObject superwall=Put("wall",-20);
		superwall.tag="superwall";
		Aim(-30);
		Assert.StartsWith(" | 0 |",Run("right"));
		GameObject wall=Put("wall",-10);
		Run("right");
		// The wall has to outlast the right click made before nukes is set to 1.
		controls.nukes=1;
		Assert.Contains(wall,Object.scene);
		Run("right");
		Assert.DoesNotContain(wall,Object.scene);
		Assert.Contains(superwall,Object.scene);
		Assert.Contains("sound: nuke",sounds.ToString());
	}

	[Fact]
	public void RoundEndsWhenTimeOrPipesRunOut(){
		foreach(string ending in new[]{"wait 10.1","left"}){
			Program.Load();
			sounds.GetStringBuilder().Clear();
			Assert.StartsWith(" | 1 |  | 9 |",Lay(-10));
			for(int i=0;i<9;i++)Run(ending);
			int pipes=Pipes();
			Assert.StartsWith("- 0 - |",Run("left"));
			Assert.Equal(pipes,Pipes());
			Assert.Contains("sound: death",sounds.ToString());
			Assert.True(Object.FindObjectOfType<GUITexture>().enabled);
		}
	}

	[Fact]
	public void Restart(){
		GameObject planet=Object.scene.First(g=>g.tag=="planet");
		controls.pipesLeft=0;
		Run("left");
		Assert.StartsWith(" | 1 |  | 10 |  |",Run("restart"));
		Assert.DoesNotContain(planet,Object.scene);
		Assert.Equal(50,Object.scene.Count(g=>g.tag=="planet"));
	}

	[Fact]
	public void EffectsExpire(){
		Run("right");
		// That is 95 frames after the right click's own frame, so the effect outlives 1.92 s and
		// is gone after about 2.12 s.
		Run("wait 1.9");
		Assert.Contains(Object.scene,g=>g.name=="suupoks");
		Run("wait 0.2");
		Assert.DoesNotContain(Object.scene,g=>g.name=="suupoks");
	}
}
