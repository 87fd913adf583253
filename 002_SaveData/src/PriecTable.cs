/*
 * Holds one product's price and the Unix-time window, start inclusive and end exclusive, in which
 * IsEnableTerm accepts it.
 */
using UnityEngine;

public class PriecTable
{
  public string productId;
  public long startUnixTime;
  public long endUnixTime;
  public int price;


  public bool IsEnableTerm(long unixTime)
  {
    return this.startUnixTime <= unixTime && unixTime < this.endUnixTime;
  }

}
