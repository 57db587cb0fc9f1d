/*
 * Defines product edition tiers and license models as plain enumerations.
 */
using System;

namespace Lorvirix {

  enum Edition {
    Evaluation, Standard, Advanced, Expert
  }

  enum LicenseModel {
    Developer, Single, Runtime
  }

}
