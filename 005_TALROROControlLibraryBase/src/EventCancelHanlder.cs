namespace TALRORO.ControlLibrary.Base
{
    /// <summary>
    /// 自定义事件处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void EventCancelHanlder(object sender,EventCancelArgs e);
  
}
