// Called when an effect ends, with the value given to SetEffectEndCallBack.
public delegate void CallBackEffectEnd(object CallBackRtn);
