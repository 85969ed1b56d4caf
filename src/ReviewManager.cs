/*
 * On start, asks the Android review plugin to show a rating prompt with the given numbers, title
 * and message.
 */
using UnityEngine;

public class ReviewManager : MonoBehaviour
{
  // Use this for initialization
  void Start()
  {
    EtceteraAndroid.askForReview( 1, 48, 48, "Love Shogi Monsters?", "Your 5 star reviews will give us great support to create new updates to make Shogi Monsters even better!", false );
  }
}
