/*
 * Supplies form settings for the web build: a data pipeline built from the contest id, token and
 * configured URL prefix, additional functions shown and the menu hidden, all overridable through
 * virtual members.
 */
using System;
using Belvalia;
using Belvalia.Config;

namespace BelvaliaMain
{
    class WebFormInformationFactory : IFormInformationFactory
    {
        #region IFormInformationFactory メンバ

        public virtual IDataPipeline GetDataPipeline(int contestId, String token)
        {
            return new Belvalia.Web.DataWebPipeline(contestId, token, GeneralConfig.GetUrlPrefix());
        }

        public virtual bool AdditionalFunctionHidden()
        {
            return false;
        }

        public virtual bool MenuHidden()
        {
            return true;
        }

        #endregion
    }
}
