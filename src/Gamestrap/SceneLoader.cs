using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

//ゲームシーンに遷移するスクリプト
namespace Gamestrap
{

	public enum ESceneNames{
		MainMenu,	//A - Main menu scene
		Levels,		//B - Levels menu scene
		Gameplay 	//C - Gameplay scene
	}
}

public class SceneLoader : MonoBehaviour {
	
	public float loadDelay=1;

	public void LoadScene(string sceneName) {
		// The delay runs as a coroutine called by message so the button's click handler returns at
		// once.
		SendMessage("ExecuteLoadScene", sceneName);
	}

	IEnumerator ExecuteLoadScene(string sceneName) {
		yield return new WaitForSeconds(loadDelay);
		SceneManager.LoadScene(sceneName);
	}
}
