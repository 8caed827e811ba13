/*
 * Base for settings that always report both change tracking and validation, with a sealed
 * per-property error map.
 */
using System.Collections.Generic;

public abstract class CoreJsonSettings : JsonSettingsBase
{
  protected sealed override Dictionary<string, Result2<string>> ErrorsByProperty { get; set; }

  protected override CapabilityFlags Capabilities => CapabilityFlags.Tracking | CapabilityFlags.Validation;
}
