/*
 * Controls a loading screen's light and full overlays and a Rotate component. ShowLight activates
 * the light and sets the rotation speed to 0.5 through Action. GotoMenu loads a scene directly.
 * OnClickSkip starts a coroutine by a string name; Load shows the large activity indicator, yields
 * once, and then loads the scene named by the same encoded string GotoMenu uses.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

    public class LoadingManager : MonoBase
    {

        public GameObject light;
        public GameObject full;

        public Rotate rotate;
        void Start()
        {


        }

        public void ShowLight()
        {
            light.SetActive(true);
            Action();
        }

        public void ShowFull()
        {
            full.SetActive(true);
        }

        public void HideLight()
        {
            light.SetActive(false);
        }
        public void Action()
        {
            rotate.speed = 0.5f;
        }

        public void GotoMenu()
        {
            Application.LoadLevel(EncryptManager.decode("LgoDWzkWCB4M"));
        }

    public void OnClickSkip()
    {
        StartCoroutine(EncryptManager.decode("LwAMSg=="));
    }

        IEnumerator Load()
    {
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
        // The load happens on a later resume, not in the same call that starts the indicator.
        yield return new WaitForSeconds(0);
        Application.LoadLevel(EncryptManager.decode("LgoDWzkWCB4M"));
    }


  

    }
