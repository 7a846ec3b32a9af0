-- OMM database: upgrade to schema version 4. Can run more than once.
BEGIN;
CREATE TABLE IF NOT EXISTS db_version (version integer NOT NULL);
DELETE FROM db_version;
INSERT INTO db_version (version) VALUES (4);
COMMIT;
