/*
 * Keeps a fixed two-column table, and genEnemy returns 0 for any distance.
 */
using UnityEngine;

public class GamePattern {

	int [,] lvl={{200,2},{200,3},{300,4},{400,4},{500,4},{600,4}};
	public GamePattern(){
	}

	public int genEnemy(float distance){
		return(0);
	}
}
