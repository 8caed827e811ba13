// The other version's name of IFocusTarget.
global using IFocusable = IFocusTarget;
