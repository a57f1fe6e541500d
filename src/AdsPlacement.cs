/*
 * Declares a three-value particle event kind and an interface of hooks for pause, end of game,
 * menu buttons, gameplay loading and exit.
 */
using UnityEngine;

public enum ParticleEvent{None,Attack,UI}

public interface AdsPlacement{


	void OnGamePause ();
	void OnGameComplete();
	void OnGameFail();

	void OnMoreGames();
	void OnSettings();

	void OnReplayButton();
	void OnMainMenuButton();
	void OnNextButton();

	void OnLoadingGameplay();
	void OnExit();
}
