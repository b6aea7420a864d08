// Stand-in for the other on-screen joystick asset (the one MoveCamera's two pads use). This is a
// stand-in: it works exactly as the Joystick stand-in, under this asset's name.
public class EasyMobileJoystick : Joystick
{
}
