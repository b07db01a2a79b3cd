/*
 * Builds the level once, at wake-up, by placing planet prefabs in a row along x with randomized
 * gaps that widen for each planet. After each planet it scatters a rising number of randomly
 * rotated depris prefabs between that planet and the previous one.
 */
using UnityEngine;

public class generateLevel : MonoBehaviour {
		
	public Transform[] planet;
	public Transform[] depris;
	public int planets=50;
	public float planetMinDistance=10;
	public float planetMaxDistance=15;
	public float distIncrease=0.5f;
	public float heightRandom=7;
	public float deprisHeightRandom=9;
	public float deprisAmount=2;
	public float deprisIncrease=1;

	void Awake(){
		generatePlanets ();
	}

	void generatePlanets(){
		float dist=0;
		int index=0;
		int counter=0;

		for(int i=0;i<planets;i++){
			// Every ten planets the prefab index advances, so planets 0-9 use planet[0] and
			// depris[0], and planets 10-19 use index 1.
			if(counter==10){
				counter=0;
				index++;
			}
			counter++;

			float previousDist=dist;
			// The gap grows with i: with min 10, max 15 and increase 0.5, planet 4 lands 12 to 17
			// units past planet 3.
			dist+= Random.Range(planetMinDistance,planetMaxDistance)+distIncrease*i;
			Instantiate(planet[index],new Vector3(dist,Random.Range(-heightRandom,heightRandom),2),Quaternion.identity);
			for(float j=0;j<deprisAmount;j++){
				float randomX=Random.Range(previousDist+3,dist-3);
				Instantiate(depris[index],new Vector3(randomX,Random.Range(-deprisHeightRandom,deprisHeightRandom),2),Quaternion.Euler(new Vector3(0,0,Random.Range(0,360))));
			}
			deprisAmount+=deprisIncrease;
		}
	}
}
