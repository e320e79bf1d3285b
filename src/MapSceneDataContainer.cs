/*
 * Holds a ZALDEFENMap_Button reference in its public data field. Start, OnEnable and OnDisable call
 * init and listener methods whose bodies are empty.
 */
using UnityEngine;

public class MapSceneDataContainer : MonoBehaviour
{
    public ZALDEFENMap_Button data;

    #region Updates

    private void Update()
    {
    }

    #endregion

    #region Life Cycle

    private void Start()
    {
        init();
    }

    private void OnEnable()
    {
        registerListeners();
    }

    private void OnDisable()
    {
        unregisterListeners();
    }

    #endregion

    #region Init

    private void init()
    {
    }

    #endregion

    private void registerListeners()
    {
    }

    private void unregisterListeners()
    {
    }
}
