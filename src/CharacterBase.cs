/*
 * Base component for animated characters: Awake caches the transform and the sibling skeleton
 * animation, mesh renderer, 2D box collider and platformer motor, and the other members act on the
 * cached skeleton animation. Subclasses can override Awake and the empty collision and trigger
 * hooks, so an Awake override must call the base before using the cached fields. GetStateAnimation
 * returns the name last passed to SetAnimationName or SetAnimationState.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;
using Torronor;


    public class CharacterBase : MonoBehaviour
    {

        [HideInInspector]
        public Transform characterTrans;
        protected SkeletonAnimation skeletonAnimation;
        protected MeshRenderer meshRenderer;
        protected BoxCollider2D collider2D;
        protected PlatformerMotor2D _motor;
        

        protected string animationName;



        public virtual void Awake()
        {

            characterTrans = transform;
            skeletonAnimation = GetComponent<SkeletonAnimation>();
            meshRenderer = GetComponent<MeshRenderer>();
            collider2D = GetComponent<BoxCollider2D>();
            _motor = GetComponent<PlatformerMotor2D>();

        
        }

    public virtual void OnCollisionEnter2D(Collision2D col)
    {
    }

    public virtual void OnTriggerEnter2D(Collider2D col)
    {
    }

    public virtual void OnTriggerExit2D(Collider2D col)
    {
    }

    public bool FlipFace
    {
        // Reports the skeleton's horizontal flip flag, so it reads true once FlipFaceAsisX(true)
        // has run.
        get { return skeletonAnimation.skeleton.flipX; }
    }

    public void FlipFaceAsisX(bool flip)
    {
        FlipFaceAsisX(flip, null);
    }

    /// <summary>
    /// The callback runs synchronously, right after the flip is set; a null callback is skipped.
    /// </summary>
    public void FlipFaceAsisX(bool flip, Action callback)
    {

        skeletonAnimation.skeleton.flipX = flip;
        if (callback != null)
            callback();
    }

    public void FlipFaceAsisY(bool flip)
    {
        skeletonAnimation.skeleton.flipY = flip;
    }

    public void SetAnimationName(string animationName)
    {
        this.animationName = animationName;
        skeletonAnimation.AnimationName = animationName;
    }

    public void SetAnimationState(int trackIndex, string animationName, bool loop = false)
    {
        this.animationName = animationName;
        skeletonAnimation.state.SetAnimation(trackIndex, animationName, loop);
    }

    /// <summary>
    /// Passes time straight through as the queue delay and leaves the animationName field
    /// untouched, so GetStateAnimation still returns the previously set name.
    /// </summary>
    public void AddAnimationState(int trackIndex, string animationName, bool loop, float time)
    {
        skeletonAnimation.state.AddAnimation(trackIndex, animationName, loop, time);
    }

    public string GetStateAnimation()
    {
        return animationName;
    }

    public void SetColor(Color color)
    {
        skeletonAnimation.skeleton.SetColor(color);
    }
}
