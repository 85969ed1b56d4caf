/*
 * A plain class of eight public boolean flags with no behaviour of its own.
 */
using UnityEngine;

public class sSaveFileExist {
  public bool deck;
  public bool collection;
  public bool money;
  public bool products;
  public bool nonConsumables;
  public bool timers;
  public bool cardBuyable;
  public bool token;
}
