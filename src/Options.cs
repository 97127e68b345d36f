/*
 * Remix options menu: the constructor binds four boolean settings and a key to the mod's config,
 * Initialize builds three tabs of labels and checkboxes, and Update swaps which label is visible
 * beside two checkboxes. Update indexes into arrays that only Initialize fills, so it depends on
 * Initialize having run first.
 */
using Menu.Remix.MixedUI;
using UnityEngine;
using Menu.Remix.MixedUI.ValueTypes;

namespace Desiccation;

public class Options : OptionInterface
{
    /// <summary>
    /// The four bound boolean settings each accept only true or false and default to false.
    /// </summary>
    public static Configurable<bool>
        TrailblazerDuoSpears,
        UnnerfTrailblazer,
        IHateFun,
        Date,
        EndDrmr1,
        EndDrmr2,
        EndTB1,
        PebblesFriend;
    /// <summary>
    /// Key setting defaulting to LeftShift, with no acceptable-value list.
    /// </summary>
    public static Configurable<KeyCode> JumpSuper;
    public Options()
    {
        TrailblazerDuoSpears = config.Bind("TrailblazerDuoSpears", false, new ConfigAcceptableList<bool>(true, false));
        UnnerfTrailblazer = config.Bind("UnnerfTrailblazer", false, new ConfigAcceptableList<bool>(true, false));
        IHateFun = config.Bind("IHateFun", false, new ConfigAcceptableList<bool>(true, false));
        Date = config.Bind("Date", false, new ConfigAcceptableList<bool>(true, false));
        JumpSuper = config.Bind("JumpSuper", KeyCode.LeftShift);
    }
    
    // ReSharper disable twice InconsistentNaming
    private Menu.Remix.MixedUI.UIelement[] UIArrPlayerOptions;
    private Menu.Remix.MixedUI.UIelement[] UIArrPlayerOptions2;
    private Menu.Remix.MixedUI.UIelement[] UIArrPlayerOptions3;
    /// <summary>
    /// Each label pair sits at the same position, so showing one and hiding the other swaps the
    /// text beside a checkbox; index 3 of the Trailblazer array is the UnnerfTrailblazer box,
    /// choosing between the "Always" and "When Full" labels.
    /// </summary>
    public override void Update()
    {
        if (((OpCheckBox)UIArrPlayerOptions2[3]).GetValueBool())
        {
            UIArrPlayerOptions2[1].Show();
            UIArrPlayerOptions2[2].Hide();
        }
        else
        {
            UIArrPlayerOptions2[2].Show();
            UIArrPlayerOptions2[1].Hide();
        }

        // Index 2 of the Viper array is the IHateFun box; when ticked, the red "for a price" label
        // replaces the plain one.
        if (((OpCheckBox)UIArrPlayerOptions3[2]).GetValueBool())
        {
            UIArrPlayerOptions3[3].Show();
            UIArrPlayerOptions3[1].Hide();
        }
        else
        {
            UIArrPlayerOptions3[3].Hide();
            UIArrPlayerOptions3[1].Show();
        }
    }

    public override void Initialize()
    {
        var opTab1 = new OpTab(this, "Options");
        var opTab2 = new OpTab(this, "Trailblazer");
        var opTab3 = new OpTab(this, "Viper");
        Tabs = new[] { opTab1, opTab2, opTab3 };

        UIArrPlayerOptions = new UIelement[]
        {
                new OpLabel(20f, 550f, "quameren.desiccation Options", true),
                new OpLabel(20f, 500f, "Hello, hello!! Thank you for trying out my mod. It's a heavy work in progress, but I'm only one person"),
                new OpLabel(20f, 485f, "and I'm really only coding what makes me specifically have fun. (and bugfixes :(, sadly)"),
                new OpLabel(20f, 470f, "...If you're not sure what to do, maybe visit the Iterators?"),
                new OpLabel(20f, 455f, "I spent a lot of time on Five Pebbles' dialogue code, after all. Have fun!!!"),
                new OpLabel(50f, 400f, "Dating Sim", false),
                new OpCheckBox(Date, new Vector2(10f, 370f)),
        };

        // Element order here is what Update's fixed indices rely on; inserting an element earlier
        // in either array shifts them.
        UIArrPlayerOptions2 = new UIelement[]
        {
                new OpLabel(20f, 550f, "Trailblazer Options", true),
                new OpLabel(50f, 520f, "Trailblazer Grapple Always", false),
                new OpLabel(50f, 520f, "Trailblazer Grapple When Full", false),
                new OpCheckBox(UnnerfTrailblazer, new Vector2(10f, 520f)),

                new OpLabel(50f, 520f - rowSpacing, "Trailblazer Dual Spears", false),
                new OpCheckBox(TrailblazerDuoSpears, new Vector2(10f, 520f - rowSpacing)),
        };
        
        UIArrPlayerOptions3 = new UIelement[]
        {
                new OpLabel(20f, 550f, "Viper Options", true),
                new OpLabel(50f, 520f, "Give Viper's Arm Back", false),
                new OpCheckBox(IHateFun, new Vector2(10f, 520f)),
                new OpLabel(50f, 520f, "Give Viper's Arm Back... for a price. :-]", false) {color = new Color(1f, 0f, 0f)}
        };

        opTab1.AddItems(UIArrPlayerOptions);
        opTab2.AddItems(UIArrPlayerOptions2);
        opTab3.AddItems(UIArrPlayerOptions3);
    }
    /// <summary>
    /// Vertical gap between rows; the dual spears row sits at 520 - 30 = 490.
    /// </summary>
    public static float rowSpacing = 30f;
}
