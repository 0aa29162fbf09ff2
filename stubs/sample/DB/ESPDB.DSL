<?xml version="1.0" encoding="utf-8"?>
<DbSelect>
	<Db OrgName="積算DB 2024年版" />
</DbSelect>
