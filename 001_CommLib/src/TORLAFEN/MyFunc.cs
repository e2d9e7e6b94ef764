namespace TORLAFEN
{
  public delegate TResult MyFunc<TResult>();

  public delegate TResult MyFunc<T, TResult>(T arg);

  public delegate TResult MyFunc<T1, T2, TResult>(T1 arg1, T2 arg2);
}
