using UnityEngine;

/// <summary>
/// Holds the live health, health packs, speed and damage of an animal. The inspector values of
/// Charactor are the maximums these start from.
/// </summary>
public class Animal : MonoBehaviour
{
    public Animator CharactorAnimator;
    private float health;
    private int healthPack;
    private int speedValue;
    private int damageAmount;

    public void setHealth(float value)
    {
        health = value;
    }

    public float getHealth()
    {
        return health;
    }

    public void setHealthPack(int value)
    {
        healthPack = value;
    }

    public int getHealthPack()
    {
        return healthPack;
    }

    public void setSpeed(int value)
    {
        speedValue = value;
    }

    public void setDamageAmount(int value)
    {
        damageAmount = value;
    }

    public void PlayAnimation(string name)
    {
        CharactorAnimator.Play(name);
    }
}
