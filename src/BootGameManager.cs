/*
 * Runs the startup chain: it caps the frame rate at 30 and initialises DOTween. It then starts
 * ConfigDataManager, DataManager and GameManager one after another, each from the previous one's
 * completion callback, and half a second after the last one shows the main scene background.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BootGameManager : MonoBehaviour
{
  private IEnumerator LoadMainMenuRoutine()
  {
    yield return new WaitForSeconds(0.5f);
    SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
  }

  private void Start()
  {
    Application.targetFrameRate = 30;
    DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
    SingletonMono<ConfigDataManager>.I.Init(OnConfigLoaded);
  }

  private void OnConfigLoaded()
  {
    SingletonMono<DataManager>.I.Init(OnDataLoaded);
  }

  private void OnDataLoaded()
  {
    SingletonMono<GameManager>.I.Init(OnGameReady);
  }

  private void OnGameReady()
  {
    StartCoroutine(LoadMainMenuRoutine());
  }
}
