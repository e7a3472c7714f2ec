/*
 * Carries a message for errors the bridge raises itself, such as an unknown type or an expired
 * evaluation.
 */
using System;

namespace CrossTalkRight
{
  public class ECTException : Exception
  {
    public ECTException(String aMsg) :
      base(aMsg) { }
  }
}
