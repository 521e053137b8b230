/*
 * Runs one enemy duck. Start launches two coroutines side by side: one plays a random quack every
 * 3 to 8 seconds, the other cycles the move state between walking and charging. Update turns the
 * duck toward PlayerMovement.instance except while charging, so a charge keeps its heading.
 * FixedUpdate pushes the Rigidbody forward with the force for the current state. TakeDamage
 * handles hits: a hit that leaves health above zero knocks the duck back and restarts the
 * behaviour cycle, and a hit that brings health to zero or below runs Die.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Duck : MonoBehaviour
{
    [Header("SOUNDS")]
    [SerializeField] private List<AudioClip> quacks;
    [SerializeField] private AudioSource quack;
    [SerializeField] private AudioSource painSound;
    [Header("HITBOXES")]
    [SerializeField] private List<GameObject> hitboxes;
    // ---------------

    private float minTimeBetweenQuacks = 3f;
    private float maxTimeBetweenQuacks = 8f;

    private float maxHealth = 50f;

    private float walkSpeed = 50f;
    private float chargeSpeed = 100f;
    
    private float turnSpeed = 2f;

    private float knockbackAmount = 35f;

    private float currentHealth;
    private bool isDead = false;

    private MoveState moveState = MoveState.idle;

    private Animator animator;
    private Rigidbody rb;

    private Coroutine quackingCoroutine;
    private Coroutine behaviourCoroutine;

    private void Start()
    {
        currentHealth = maxHealth;

        animator = GetComponent<Animator>();
        // Damping of 5 makes the constant forces added in FixedUpdate settle at a steady speed
        // instead of speeding the body up without limit.
        rb = GetComponent<Rigidbody>(); rb.linearDamping = 5;

        quackingCoroutine = StartCoroutine(Quack());
        behaviourCoroutine = StartCoroutine(Behaviour());
    }

    private void Update()
    {
        if (isDead) {
            return;
        }

        if (moveState != MoveState.charging) 
        {
            Vector3 direction = PlayerMovement.instance.transform.position - transform.position;
            // Zeroing y keeps the turn on the horizontal plane, so the duck does not pitch toward
            // a player standing above or below it.
            direction.y = 0f;

            Quaternion targetRotation = Quaternion.LookRotation(direction);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, turnSpeed * Time.deltaTime);
        }
    }

    private void FixedUpdate()
    {
        if (isDead) {
            return;
        }

        if (moveState == MoveState.walking)
        {
            rb.AddForce(walkSpeed * transform.forward);
        }
        else if(moveState == MoveState.charging)
        {
            rb.AddForce(chargeSpeed * transform.forward);
        }
    }

    public void TakeDamage(float amount)
    {
        currentHealth -= amount;

        // Health can drop below zero. The isDead check stops a duck that is already dead from
        // running Die again when it is hit.
        if (currentHealth <= 0) 
        {   // We died
            if(!isDead) Die();
            return;
        }
        // else, we didnt die, but were hit.
        Hit();
    }

    private void Hit()
    {
        animator.SetTrigger("Hit");

        moveState = MoveState.idle;

        Vector3 direction = (transform.position - PlayerMovement.instance.transform.position).normalized;
        rb.AddForce(knockbackAmount * direction, ForceMode.Impulse);

        painSound.pitch = Random.Range(1.1f, 1.2f);
        painSound.Play();

        // Restarting Behaviour leaves moveState idle for another 0.8 to 1.2 seconds, so each hit
        // delays the next walk.
        StopCoroutine(behaviourCoroutine);
        behaviourCoroutine = StartCoroutine(Behaviour());
    }

    private void Die()
    {
        isDead = true;

        foreach (var hitbox in hitboxes) 
        {
            hitbox.SetActive(false);
        }

        StopCoroutine(quackingCoroutine);

        animator.SetTrigger("Die");

        Vector3 direction = (transform.position - PlayerMovement.instance.transform.position).normalized;
        rb.AddForce(knockbackAmount * direction, ForceMode.Impulse);

        rb.mass = .1f;
        // The collider turns off 5 seconds after death, three seconds before Destroy removes the
        // object at 8 seconds.
        Invoke("DisableCollider", 5f);

        Destroy(gameObject, 8f);
    }

    private IEnumerator Quack()
    {
        while (true) 
        {
            yield return new WaitForSeconds(Random.Range(minTimeBetweenQuacks, maxTimeBetweenQuacks));
            // The int overload of Random.Range excludes the upper bound, so the index runs from 0
            // to Count - 1. An empty quacks list would throw here.
            quack.PlayOneShot(quacks[Random.Range(0, quacks.Count)]);
        }
    }

    private void DisableCollider()
    {
        GetComponent<CapsuleCollider>().enabled = false;
    }

    private IEnumerator Behaviour()
    {
        yield return new WaitForSeconds(Random.Range(0.8f, 1.2f));

        while (true) 
        {
            moveState = MoveState.walking;
            animator.SetTrigger("Walk");
            yield return new WaitForSeconds(Random.Range(2.8f, 3.6f));

            // A charge always lasts 1.25 seconds and follows 2.8 to 3.6 seconds of walking. Update
            // does not turn the duck during a charge.
            moveState = MoveState.charging;
            animator.SetTrigger("Run");
            yield return new WaitForSeconds(1.25f);
        }
    }

    private enum MoveState
    {
        idle,
        walking,
        charging
    }
}
