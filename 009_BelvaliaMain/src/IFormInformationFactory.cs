/*
 * Supplies BelvaliaMainForm with the data pipeline for a contest id and token, and with whether to
 * hide its additional functions and menu.
 */
using System;
using Belvalia;

namespace BelvaliaMain
{
    /// <summary>
    /// BelvaliaMainFormが利用するデータ処理装置と表示の設定を与えるインターフェース
    /// </summary>
    public interface IFormInformationFactory
    {
        IDataPipeline GetDataPipeline(int contestId, String token);
        bool AdditionalFunctionHidden();
        bool MenuHidden();
    }
}
