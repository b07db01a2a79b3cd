/*
 * Runs a pipe-laying game. Each frame the current pipe turns toward the mouse, and 2D raycasts
 * along it decide whether it can be placed. A left click fixes it and spawns the next pipe at its
 * child 1. A right click spends a nuke on whatever lies behind it. Reaching a planet refunds
 * pipes, adds score and restarts a countdown, and the game ends when pipes run out or the
 * countdown passes zero. The code reads pipe and camera children by index: pipe child 0 is tinted,
 * 1 and 2 are the ends, and 3 holds particles; camera children 0-4 hold text meshes.
 */
using UnityEngine;

public class putkiControls : MonoBehaviour {

	public Transform[] pipe;
	private Quaternion pipeDirection;
	private Transform currentPipe;
	/// <summary>
	/// This is the spawn point for the next pipe. It starts at the origin and then takes the
	/// position of the last placed pipe's child 1.
	/// </summary>
	private Vector3 pipePosition=Vector3.zero;
	private bool gameEnded;
	private bool gameStarted;
	/// <summary>
	/// Counts planets reached since the last nuke award and wraps to zero at nukesEveryPlanet.
	/// </summary>
	private int nukeCounter;
	/// <summary>
	/// Holds the Time.fixedTime of the first placement or the last planet, and the countdown is
	/// measured from this value.
	/// </summary>
	private float planetTimer;
	private int pipesSinceLastPlanet;
	private float score;

	public Transform button;
	public Transform poks;
	public Transform suupoks;
	public AudioClip error;
	public AudioClip install;
	public AudioClip death;
	public AudioClip planet;
	public AudioClip nuke;
	public Transform deathSuihku;

	public int pipesLeft=10;
	public int pipesPerPlanet=5;
	public int nukesEveryPlanet=2;
	public float nukes=1;
	public float scoreFromPlanet=1000;
	public float multiplierAddedPerPlanet=0.1f;
	public float scoreParTime=10;
	public float timeDrop=0.1f;
	public float bonusScorePerSecond=50;


	/// <summary>
	/// Grows by multiplierAddedPerPlanet on each planet and scales both the planet score and the
	/// pipe refund.
	/// </summary>
	private float multiplier=1;

	/// <summary>
	/// A pipe must exist before Update runs, because Update dereferences currentPipe every frame.
	/// </summary>
	void Awake(){
		spawnPipe ();
		updateNukes ();
		updateCounter ();
	}

	void Update(){

		if (pipesLeft < 1 && !gameEnded) {
			gameOver ();
		}

		if (gameStarted && !gameEnded) {
			updateTimer();
		}

		Vector3 mousePosition =Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));

		currentPipe.transform.LookAt (mousePosition);

		Vector3 pipeLine=currentPipe.transform.GetChild(2).transform.position-currentPipe.transform.GetChild(1).transform.position;
		// Casting from child 2 toward child 1 over exactly the pipe's length means only colliders
		// along the pipe count.
		RaycastHit2D hit=Physics2D.Raycast(currentPipe.transform.GetChild(2).transform.position,-pipeLine,pipeLine.magnitude);
		bool pipePlaceable=true;
		if(hit.collider!=null){
		
			// When a planet is on the path, the ray is cast again from the opposite end, so a wall
			// nearer that end is found instead of the planet.
			if(hit.collider.gameObject.tag=="planet"){
				currentPipe.transform.GetChild(0).gameObject.renderer.material.color =Color.green;
				hit=Physics2D.Raycast(currentPipe.transform.GetChild(1).transform.position,pipeLine,pipeLine.magnitude);
			}

				if(hit.collider.gameObject.tag=="wall"||hit.collider.gameObject.tag=="superwall"){
					pipePlaceable=false;
					currentPipe.transform.GetChild(0).gameObject.renderer.material.color =Color.red;
				}		
		}else{
			currentPipe.transform.GetChild(0).gameObject.renderer.material.color =Color.white;
		}

		if(Input.GetMouseButtonDown(1) && nukes>0){
			// The nuke ray runs 50 units in the placement direction and destroys only the first
			// collider, unless that is a superwall. The nuke is spent even when nothing is hit.
			RaycastHit2D nukeHit=Physics2D.Raycast(currentPipe.transform.GetChild(2).transform.position,-pipeLine,50);
			nukes--;
			updateNukes();
			Instantiate(suupoks,currentPipe.transform.GetChild(1).transform.position,currentPipe.transform.rotation);
			if(nukeHit.collider!=null){
				if(nukeHit.collider.gameObject.tag!="superwall"){
					Instantiate(poks,nukeHit.collider.transform.position,Quaternion.identity);
					Destroy (nukeHit.collider.gameObject);
				}
			}
			audio.PlayOneShot(nuke);
		}
		if(Input.GetMouseButtonDown(0)){
			if(pipePlaceable && !gameEnded){
				
				// The countdown starts only with the first placed pipe.
				if(!gameStarted){
					gameStarted=true;
					planetTimer=Time.fixedTime;
				}	
				pipesSinceLastPlanet++;
				pipesLeft--;
				if(hit.collider!=null){
					if(hit.collider.gameObject.tag=="planet"){
						// Disabling the planet's collider stops later pipes from counting it
						// again.
						hit.collider.transform.GetComponent<CircleCollider2D>().enabled=false;
						// This uses the multiplier before calculateScore raises it: with
						// pipesPerPlanet 5 and multiplier 1, Round(5.5) refunds 6 pipes.
						pipesLeft+=(int)Mathf.Round(pipesPerPlanet+multiplier/2);
						nukeCounter++;
						if(nukeCounter==nukesEveryPlanet){
							nukes++;
							nukeCounter=0;
						}
						calculateScore();
						updateNukes();
						audio.PlayOneShot(planet);
						// Each planet shortens the allowed time by timeDrop, down to a floor of 4
						// seconds.
						scoreParTime-=timeDrop;
						if(scoreParTime<4){
							scoreParTime=4;
						}
						planetTimer=Time.fixedTime;
						pipesSinceLastPlanet=0;
					}
				}

				audio.PlayOneShot(install);
				pipePosition=currentPipe.transform.GetChild(1).transform.position;
				updateCounter();
				currentPipe.transform.GetChild(3).transform.GetComponent<ParticleSystem>().enableEmission=false;
				spawnPipe();
			}
		}
		if(Input.GetMouseButtonDown(0)&& !pipePlaceable){
			audio.PlayOneShot(error);
		}
	}

	/// <summary>
	/// Example: multiplier 1 becomes 1.1, and with scoreParTime 10 and 4 seconds taken the bonus is
	/// 6*50=300, so the planet scores (1000+300)*1.1=1430.
	/// </summary>
	void calculateScore(){
		multiplier+=multiplierAddedPerPlanet;
		float timeBonus=scoreParTime-(Time.fixedTime-planetTimer);
		timeBonus*=bonusScorePerSecond;
		float planetScore=(scoreFromPlanet+timeBonus)*multiplier;
		score+=planetScore;
		score=Mathf.Round(score);
		Camera.main.transform.GetChild(2).GetComponent<TextMesh>().text="Score: "+score;
	}

	void updateNukes(){
		Camera.main.transform.GetChild(1).GetComponent<TextMesh>().text=""+nukes;
	}

	void updateCounter(){
		Camera.main.transform.GetChild(3).GetComponent<TextMesh>().text=""+pipesLeft;
	}

	/// <summary>
	/// The remaining time is shown to one decimal. Once it falls below zero it ends the game and
	/// shows 0.
	/// </summary>
	void updateTimer(){
		float timer=scoreParTime-(Time.fixedTime-planetTimer);
		if(timer<0){
			gameOver();
			timer=0;
		}
		timer=Mathf.Round(timer*10)/10;
		Camera.main.transform.GetChild(4).GetComponent<TextMesh>().text=""+timer;
	}

	void gameOver(){
		Camera.main.transform.GetChild(0).GetComponent<TextMesh>().text="- "+score+" -";
		audio.PlayOneShot(death);
		gameEnded=true;
		button.GetComponent<GUITexture>().enabled=true;
		// Parenting the effect to the current pipe's child 1 makes it follow that pipe.
		Transform deathEffect=Instantiate(deathSuihku,currentPipe.transform.GetChild(1).transform.position,currentPipe.transform.rotation)as Transform;
		deathEffect.parent=currentPipe.transform.GetChild(1);
	}

	void spawnPipe(){
		// When the current pipe is replaced, its child 0 is retagged "pipe". The camera then
		// centers 4.5 units past the new pipe's child 1 on x.
		int randomPipe=Random.Range(0,pipe.Length);
		if(currentPipe!=null){
			currentPipe.transform.GetChild(0).tag="pipe";
		}
		currentPipe=Instantiate(pipe[randomPipe],pipePosition,Quaternion.identity)as Transform;
		Camera.main.transform.position=new Vector3(currentPipe.transform.GetChild(1).transform.position.x+4.5f,0,-10);
	}

}
