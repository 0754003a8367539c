// ISetIapData hands a shop item its product: the catalogue's proIAPInfo, under the name the interface uses.
global using IapData = TALTATOR.proIAPInfo;
