namespace com.selraren {

using System.Drawing;

/// <summary>
/// The program's icons and images. The art is missing: each one is a blank placeholder of the
/// size its name gives (icons are 32x32).
/// </summary>
public static class DefaultResources {
    public static Icon app_decrypt {
        get { return blankIcon(); }
    }

    public static Icon app_configuration {
        get { return blankIcon(); }
    }

    public static Image computer_16x16 {
        get { return new Bitmap(16, 16); }
    }

    public static Image recording_device_24x24_neutral {
        get { return new Bitmap(24, 24); }
    }

    public static Image port_16x16 {
        get { return new Bitmap(16, 16); }
    }

    public static Image arrow_up_32x32 {
        get { return new Bitmap(32, 32); }
    }

    public static Image arrow_down_32x32 {
        get { return new Bitmap(32, 32); }
    }

    public static Image arrow_left_32x32 {
        get { return new Bitmap(32, 32); }
    }

    public static Image arrow_right_32x32 {
        get { return new Bitmap(32, 32); }
    }

    private static Icon blankIcon() {
        using(Bitmap bitmap = new Bitmap(32, 32)) {
            return Icon.FromHandle(bitmap.GetHicon());
        }
    }
}
}
