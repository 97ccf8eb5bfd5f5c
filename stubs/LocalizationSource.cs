// Stand-in for the host framework's LocalizationSource: no registry serves it.
using Microsoft.Extensions.Localization;

namespace OrchardCore.Localization;

/// <summary>
/// Gives a text localized by the localizer of the place where it is shown.
/// </summary>
public delegate LocalizedString LocalizationSource(IStringLocalizer localizer);
