/*
 * Declares an attribute taking one string argument that it discards.
 */
using System;

namespace Rfc1006LibNet.Advanced {

  class AssemblyInfoAttribute: Attribute {
    public AssemblyInfoAttribute(string str) { }
  }

}
