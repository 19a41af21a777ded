/*
 * Holds two inspector-set Vector2 thresholds, for width and for height.
 */
using UnityEngine;
using Brisanor.Extensions.DATA;
using Brisanor;

public class PlayerStatus : MonoBehaviour{
    public Vector2 widthThresold;
    public Vector2 heightThresold;

}
