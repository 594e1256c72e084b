/*
 * Starts injection detection on Start; when triggered, activates the global GUI's cheat mask.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

public class DetectCheat : MonoBehaviour
{
    private void Start()
    {
        InjectionDetector.StartDetection(Inject);
    }

    void Inject()
    {
        SingletonMono<GlobalGUI>.I.cheatMask.SetActive(true);
    }
}
