/*
 * Loads the login flow into the entity's runtime controller. It selects the flow_machine asset
 * named by loginAsset, reads it, and fetches the transition data named by loginCpx. It then gives
 * the controller the root's instance ID before handing it that data with ChangeSource. Each
 * failure throws: a missing asset throws a message listing the whole flow_machine sheet, and a
 * read error or missing transition throws a short message.
 */
using System;
using System.Text;

using pure.assetdb;

namespace game.entry {
    class LoginMachineReader {
        GameEntity _entity;
        Asset_Machine _asset;

        public LoginMachineReader(GameEntity entity) {
            _entity = entity;
        }
        public void Execute() {
            AssetDB db = AssetDB.instance;
            _asset = db.SelectOne<Asset_Machine>(AssetType.flow_machine, _entity.loginAsset);
            if(_asset == null) {
                throw_null_asset();
            }
            _asset.Read();
            if(_asset.error) {
                throw new Exception($"{_entity.loginAsset} read error");
            }
            var tran = _asset.GetData(_entity.loginCpx);
            if(tran == null) {
                throw new Exception($"{_entity.loginCpx} lost");
            }

            _entity.runtimeController.instanceID = _entity.root.GetInstanceID();
            _entity.runtimeController.ChangeSource(tran);
        }

        /// <summary>
        /// Builds a message with the storage, the requested name, the sheet size and every file in
        /// the flow_machine sheet, so a misnamed asset can be compared against what exists. It
        /// always throws.
        /// </summary>
        void throw_null_asset() {
            var db = AssetDB.instance;
            var sh = db.Sheet(AssetType.flow_machine);
            var sb = new StringBuilder();
            sb.AppendFormat("AssetManger [{0}] : {1} is null\r\n", db.storage, _entity.loginAsset);
            sb.AppendFormat("AssetMachineTable Size : {0} \r\n", sh.size);
            foreach(var a in sh) {
                sb.AppendFormat("{0}\r\n", a.file);
            }
            throw new Exception(sb.ToString());
        }
    }
}
