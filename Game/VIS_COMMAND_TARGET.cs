// The play sequences name a shown target by its C++ typedef name; it is the target info itself.
global using VIS_COMMAND_TARGET = BTL_ACTION_TARGETINFO;
