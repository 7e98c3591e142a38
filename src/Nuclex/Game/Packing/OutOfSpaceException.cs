using System;
using System.Runtime.Serialization;

namespace Nuclex.Game.Packing {

  /// <summary>Indiciates that a volumetric object couldn't be placed in a packing area</summary>
  [Serializable]
  public class OutOfSpaceException : Exception {

    /// <summary>Initializes a new out of space exception</summary>
    public OutOfSpaceException() { }

    /// <summary>Initializes a new out of space exception</summary>
    public OutOfSpaceException(string message) : base(message) { }

    /// <summary>Initializes a new out of space exception</summary>
    public OutOfSpaceException(string message, Exception inner) : base(message, inner) { }

    /// <summary>Initializes a new out of space exception from serialized data</summary>
    protected OutOfSpaceException(SerializationInfo info, StreamingContext context) :
      base(info, context) { }

  }

}
