/*
 * Contract for components that report which localization keys they need.
 */
using System.Collections.Generic;
using UnityEngine;

public interface INeedLocalization {
    List<string> RequiredLocalizationKeys();
}
