-- サンプル：更新を適用した後のローカルDB（ESP_SAMPLE_UPDATED=1 のとき db.sql の後に実行）
update WK_ワーク1 set 数字列 = 2 where 識別連番 = 406;
