namespace WF2KUtility
{
  public  class UtInfo
    {
      /// <summary> 
      /// 軟體主要版本 
      /// </summary> 
      public static readonly byte MajorVersion = 1;
      /// <summary> 
      /// 軟體次要版本 
      /// </summary> 
      public static readonly byte MinorVersion = 0;
      /// <summary> 
      /// 軟體第一修改版本 
      /// </summary> 
      public static readonly byte FirstRevision = 0;
      /// <summary> 
      /// 軟體第二修改版本 
      /// </summary> 
      public static readonly byte SecondRevision = 3;
      /// <summary> 
      /// Build版本 
      /// </summary> 
      public static readonly byte BuildVersion = 1;
    }
}
